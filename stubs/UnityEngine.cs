// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts and the
// example call, each doing its plain work. Engine runs the frames with a fixed time step, so runs
// and tests are repeatable and never sleep. What the screen would show is printed on stdout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {

public class Object {
	public string name;
	public bool destroyed;

	public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

	// the clone of a GameObject with its components (children are not cloned); references to
	// the original's own parts point at the clone's; the clone is active
	public static Object Instantiate(Object original) {
		// The clone is always active here, unlike Unity, where it keeps the original's active
		// state; an original that is not a GameObject fails this cast, while Unity also clones
		// components.
		GameObject source = (GameObject)original;
		GameObject g = new GameObject(source.name + "(Clone)") { tag = source.tag };
		g.components.Clear();
		var map = new Dictionary<Object, Object> { [source] = g };
		foreach (Component c in source.components) map[c] = (Component)c.MemberwiseClone();
		foreach (Component c in source.components) {
			Component k = (Component)map[c];
			foreach (FieldInfo f in k.GetType().GetFields())
				if (f.GetValue(k) is Object o && map.TryGetValue(o, out Object n)) f.SetValue(k, n);
			g.attach(k);
		}
		return g;
	}

	/// <summary>
	/// Destroying takes effect at once in this stub: the object leaves Engine.objects and tests
	/// false right away, unlike Unity, which destroys after the current frame's updates; a
	/// destroyed component also stays in its object's list here.
	/// </summary>
	public static void Destroy(Object o) {
		o.destroyed = true;
		if (o is GameObject g) {
			Engine.objects.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
		}
	}

	public static T FindObjectOfType<T>() where T : Component {
		return Engine.objects.Where(g => g.activeSelf).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public bool activeSelf = true;
	public Transform transform;
	public List<Component> components = new List<Component>();

	public GameObject(string name) {
		this.name = name;
		AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

	public void SetActive(bool value) {
		if (value != activeSelf && Engine.frame_count > 0) Console.WriteLine(name + (value ? " shown" : " hidden"));
		activeSelf = value;
	}

	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		attach(c);
		return c;
	}

	internal void attach(Component c) {
		c.gameObject = this;
		c.name = name;
		components.Add(c);
		if (c is Transform t) transform = t;
		if (c is MonoBehaviour m) m.awake();
	}

	public T GetComponent<T>() where T : Component {
		return (T)components.FirstOrDefault(c => c is T);
	}

	public Component GetComponent(string type) {
		return components.FirstOrDefault(c => c.GetType().Name == type);
	}

	// as Unity does: every behaviour of the object that has the method runs it, a coroutine when it returns IEnumerator
	public void SendMessage(string method, params object[] args) {
		// With no receiver nothing happens here, where Unity's default logs an error; the
		// arguments fill the method's parameters instead of arriving as one value.
		foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) m.call(method, args);
	}

	public static GameObject[] FindGameObjectsWithTag(string tag) {
		return Engine.objects.Where(g => g.activeSelf && g.tag == tag).ToArray();
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } }
	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
}

public class Behaviour : Component {
	bool enabled_ = true;
	public bool enabled {
		get { return enabled_; }
		set {
			if (value != enabled_) Console.WriteLine(GetType().Name + (value ? " on" : " off"));
			enabled_ = value;
		}
	}
}

public class MonoBehaviour : Behaviour {
	internal bool started;
	List<(IEnumerator routine, float time, int frame)> coroutines;
	List<(string method, float time, float rate)> invokes;

	public static void print(object message) { Debug.Log(message); }

	/// <summary>
	/// Unity calls a behaviour's Awake when it is added; this stub calls a method named Main
	/// instead, and never Awake.
	/// </summary>
	internal void awake() {
		coroutines = new List<(IEnumerator, float, int)>();
		invokes = new List<(string, float, float)>();
		call("Main");
	}

	internal void call(string method, params object[] args) {
		MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
		if (m == null) return;
		try {
			if (m.Invoke(this, args) is IEnumerator routine) StartCoroutine_Auto(routine);
		}
		catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
	}

	public void StartCoroutine_Auto(IEnumerator routine) {
		coroutines.Add((routine, 0, -1));
		step(coroutines.Count - 1);
	}

	// runs the routine up to its next yield: WaitForSeconds waits that long, anything else one frame
	void step(int i) {
		IEnumerator routine = coroutines[i].routine;
		bool more;
		try { more = routine.MoveNext(); }
		catch (Exception e) { Debug.LogError(e); more = false; }
		float wait = more && routine.Current is WaitForSeconds w ? w.seconds : 0;
		coroutines[i] = more ? (routine, Time.time + wait, Engine.frame_count) : (null, 0, 0);
	}

	public void InvokeRepeating(string method, float time, float repeat_rate) {
		invokes.Add((method, Time.time + time, repeat_rate));
	}

	internal void run_frame() {
		for (int i = 0; i < invokes.Count; i++) {
			if (Time.time < invokes[i].time) continue;
			invokes[i] = (invokes[i].method, invokes[i].time + invokes[i].rate, invokes[i].rate);
			call(invokes[i].method);
		}
		for (int i = 0; i < coroutines.Count; i++)
			if (coroutines[i].routine != null && Engine.frame_count > coroutines[i].frame && Time.time >= coroutines[i].time) step(i);
		coroutines.RemoveAll(c => c.routine == null);
	}
}

// the frame loop: Start before a behaviour's first Update, then each frame Update, invokes and coroutines
public static class Engine {
	public static float step = 0.02f;
	public static int frame_count;
	public static List<GameObject> objects = new List<GameObject>();

	public static void clear() {
		objects.Clear();
		frame_count = 0;
	}

	public static void run(float seconds) {
		for (int i = (int)Math.Round(seconds / step); i > 0; i--) frame();
	}

	public static void frame() {
		frame_count++;
		List<MonoBehaviour> all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		// Start runs here even for a disabled behaviour, unlike Unity, which waits until the
		// behaviour is enabled.
		foreach (MonoBehaviour m in all.Where(m => !m.started && m)) {
			m.started = true;
			m.call("Start");
		}
		foreach (MonoBehaviour m in all.Where(m => m.enabled && m)) m.call("Update");
		foreach (MonoBehaviour m in all.Where(m => m)) m.run_frame();
		Input.up = false;
	}
}

public class Transform : Component {
	public Transform parent;
	public Vector3 localPosition;
	public Vector3 localScale = Vector3.one;
	Vector3 forward_ = Vector3.forward;

	// a child sits at its parent's position plus its localPosition, facing the parent's way
	public Vector3 position {
		// A child's position ignores its parent's rotation and scale here; Unity applies both.
		get { return parent ? parent.position + localPosition : localPosition; }
		set { localPosition = parent ? value - parent.position : value; }
	}
	public Vector3 forward {
		// While parented, forward always reports the parent's, and setting it changes nothing
		// visible, unlike Unity, where a child has its own rotation.
		get { return parent ? parent.forward : forward_; }
		set { forward_ = value.normalized; }
	}
	public Transform root { get { return parent ? parent.root : this; } }
}

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return Vector3.Lerp(a, b, t); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	public static Vector3 MoveTowards(Vector3 current, Vector3 target, float max_delta) {
		Vector3 d = target - current;
		return d.magnitude <= max_delta ? target : current + d.normalized * max_delta;
	}
	public override string ToString() { return "(" + x.ToString("f1") + ", " + y.ToString("f1") + ", " + z.ToString("f1") + ")"; }
}

public static class Mathf {
	public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
}

public static class Random {
	static System.Random rng = new System.Random();
	public static void InitState(int seed) { rng = new System.Random(seed); }
	public static float value { get { return (float)rng.NextDouble(); } }
	public static float Range(float min, float max) { return min + value * (max - min); }
	public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
}

public static class Time {
	public static float time { get { return Engine.frame_count * Engine.step; } }
	public static float deltaTime { get { return Engine.step; } }
}

public static class Debug {
	public static void Log(object message) { Console.Error.WriteLine(message); }
	public static void LogError(object message) { Console.Error.WriteLine(message); }
}

public class WaitForSeconds {
	public float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// ints and strings kept in a JSON file, so that the next start loads them
public static class PlayerPrefs {
	public static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "plane_game", "PlayerPrefs.json");
	class store { public Dictionary<string, int> ints = new(); public Dictionary<string, string> strings = new(); }
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	static store data_;
	static store data { get { return data_ ??= File.Exists(file) ? JsonSerializer.Deserialize<store>(File.ReadAllText(file), options) : new store(); } }

	/// <summary>
	/// The file is written on every Set here; Unity writes on quit or on PlayerPrefs.Save.
	/// </summary>
	static void save() {
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, JsonSerializer.Serialize(data, options));
	}
	public static int GetInt(string key) { return data.ints.GetValueOrDefault(key); }
	public static void SetInt(string key, int value) { data.ints[key] = value; save(); }
	public static string GetString(string key) { return data.strings.GetValueOrDefault(key, ""); }
	public static void SetString(string key, string value) { data.strings[key] = value; save(); }
	public static void DeleteAll() { data_ = new store(); save(); }
}

public enum RuntimePlatform { WindowsEditor, WindowsPlayer, IPhonePlayer, Android }

public static class Application {
	/// <summary>
	/// This is always Android in this stub, whatever the host.
	/// </summary>
	public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
	public static void OpenURL(string url) { Console.WriteLine("open url " + url); }
	/// <summary>
	/// This only prints; no scene is loaded, unlike Unity.
	/// </summary>
	public static void LoadLevel(string name) { Console.WriteLine("load level " + name); }
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("sound " + clip.name); }
}

// the Android side: the game's Java classes are not here, so a call prints the class and method
public class AndroidJavaClass {
	string class_name;
	public AndroidJavaClass(string class_name) { this.class_name = class_name; }
	public void CallStatic(string method, params object[] args) { Console.WriteLine("android " + class_name + "." + method); }
}

}
