// Stand-in for the Unity engine, continued: physics against box colliders, the camera's taps,
// textures and the web (WWW over .NET's HttpClient, JsonUtility over System.Text.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine {

public class Collider : Component {}

// an axis-aligned box of size around its object's position (plus center)
public class BoxCollider : Collider {
	public Vector3 center;
	public Vector3 size = Vector3.one;
}

public struct RaycastHit {
	public Collider collider;
	public float distance;
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}

public static class Physics {
	public static bool Raycast(Ray ray, out RaycastHit hit, float max_distance) {
		return Raycast(ray.origin, ray.direction, out hit, max_distance);
	}

	// the nearest box the ray enters within max_distance; a box the ray starts in is not hit
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max_distance) {
		hit = default(RaycastHit);
		Vector3 d = direction.normalized;
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
			foreach (BoxCollider box in g.components.OfType<BoxCollider>()) {
				Vector3 low = g.transform.position + box.center - box.size * 0.5f, high = low + box.size;
				float near = 0, far = max_distance;
				for (int i = 0; i < 3; i++) {
					if (Math.Abs(d[i]) < 1e-6f) {
						if (origin[i] < low[i] || origin[i] > high[i]) far = -1;
						continue;
					}
					float t1 = (low[i] - origin[i]) / d[i], t2 = (high[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > 0 && near <= far && (!hit.collider || near < hit.distance)) {
					hit.collider = box;
					hit.distance = near;
				}
			}
		return hit.collider;
	}
}

// a plain mapping: screen point (x, y) is the point (x, y) world units from the camera, across its view
public class Camera : Behaviour {
	public Ray ScreenPointToRay(Vector3 position) {
		return new Ray(transform.position + new Vector3(position.x, position.y, 0), transform.forward);
	}
}

public static class Input {
	public static Vector3 mousePosition;
	internal static bool up;

	// a tap at screen point x, y: the button is up for the next frame
	public static void tap(float x, float y) {
		mousePosition = new Vector3(x, y, 0);
		up = true;
	}
	public static bool GetMouseButtonUp(int button) { return up; }
}

public class Texture : Object {
	public int width, height;
}

public class Texture2D : Texture {}

public class Material : Object {
	public Texture mainTexture;
}

public class Renderer : Component {
	public Material material = new Material();
}

public class WWWForm {
	public Dictionary<string, string> fields = new Dictionary<string, string>();
	public void AddField(string name, string value) { fields[name] = value; }
}

// the request is made at once (HttpClient honours http_proxy); the coroutine goes on next frame
public class WWW {
	public string text = "", error;
	byte[] bytes = new byte[0];

	public WWW(string url, WWWForm form = null) {
		try {
			using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			HttpResponseMessage response = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
			bytes = response.Content.ReadAsByteArrayAsync().Result;
			text = Encoding.UTF8.GetString(bytes);
			if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
		}
		catch (Exception e) { error = e.GetBaseException().Message; }
	}

	// the picture's size, read from its header
	public Texture2D texture {
		get {
			ImageInfo? info = ImageInfo.FromStream(new MemoryStream(bytes));
			return info == null ? null : new Texture2D { width = info.Value.Width, height = info.Value.Height };
		}
	}
}

public static class JsonUtility {
	public static T FromJson<T>(string json) {
		return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}
}

}
