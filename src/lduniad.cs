/*
 * Shows a full-screen image ad. On Start it either reuses the ad list held in static fields, which
 * outlive each instance, or posts game_id and platform to the ad server and parses the JSON reply.
 * get_next_show_ad_id picks an index by weight, and download_ad_tex loads that image into a
 * per-index cache. check_show_ad shows the ad once the launch delay and the server's time_space
 * gap allow. Update then opens the link or closes the ad on a click. The *_watch fields only
 * mirror the statics.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class lduniad : MonoBehaviour
{
	public string game_id = "w2tank";
	public UICamera uicamera;
	public GameObject ad_plane;
	public GameObject close_button;
	public bool in_show;
	public string lduniad_url;
	public float start_time;
	public bool showed;
	public Texture2D ad_tex;
	public int cur_ad_id;
	public string game_platform;
	public ad_all ad_info_cache_watch;
	public int[] showed_ad_id_watch;
	[NonSerialized]
	public static ad_all ad_info_cache;
	[NonSerialized]
	public static int[] showed_ad_id;
	[NonSerialized]
	public static float last_show_time;
	[NonSerialized]
	public static Texture2D[] tex_cache;
	[NonSerialized]
	public static bool not_first_lunch;

	public virtual void Start()
	{
		this.lduniad_url = "http://adserver.example/lduniad/lduniad.php";
		this.start_time = Time.time;
		this.StartCoroutine_Auto(this.mark_lunch());
		this.showed = false;
		this.uicamera = UnityEngine.Object.FindObjectOfType<UICamera>();
		this.ad_tex = null;
		// Editor and Windows player report "android"; any other platform leaves game_platform
		// unset when it is posted.
		if (Application.platform == RuntimePlatform.Android)
		{
			this.game_platform = "android";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			this.game_platform = "ios";
		}
		else
		{
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				this.game_platform = "android";
			}
			else
			{
				if (Application.platform == RuntimePlatform.WindowsPlayer)
				{
					this.game_platform = "android";
				}
			}
		}
		// Seeds the list with 99, the same value get_next_show_ad_id uses for "none chosen", so
		// Contains always has an array to search.
		if (object.ReferenceEquals(lduniad.showed_ad_id, null))
		{
			lduniad.showed_ad_id = new int[1];
			lduniad.showed_ad_id[0] = 99;
		}
		if (!object.ReferenceEquals(lduniad.showed_ad_id, null))
		{
			this.showed_ad_id_watch = lduniad.showed_ad_id;
		}
		if (!object.ReferenceEquals(lduniad.ad_info_cache, null))
		{
			// A cached but empty list starts neither a download nor a texture load.
			if (lduniad.ad_info_cache.ad_info.Length > 0)
			{
				this.ad_info_cache_watch = lduniad.ad_info_cache;
				this.get_next_show_ad_id();
				this.StartCoroutine_Auto(this.download_ad_tex());
			}
		}
		else
		{
			this.StartCoroutine_Auto(this.download_ad());
		}
	}

	/// <summary>
	/// Set 6 s after the first instance starts, so later instances use the shorter 3 s delay in
	/// check_show_ad.
	/// </summary>
	public virtual System.Collections.IEnumerator mark_lunch()
	{
		yield return new WaitForSeconds(6);
		lduniad.not_first_lunch = true;
	}

	public virtual void check_show_ad()
	{
		float _ad_time_space = default(float);
		// 200 s is the default gap when no ad list has arrived.
		_ad_time_space = 200;
		if (!object.ReferenceEquals(lduniad.ad_info_cache, null))
		{
			_ad_time_space = lduniad.ad_info_cache.time_space;
		}
		if (Time.time - this.start_time > 3 && lduniad.not_first_lunch || (!lduniad.not_first_lunch && Time.time - this.start_time > 6))
		{
			// last_show_time of 0 means no ad has been shown yet, so the first ad skips the gap.
			if (Time.time - lduniad.last_show_time > _ad_time_space || lduniad.last_show_time == 0)
			{
				if (!this.showed && this.ad_tex && !object.ReferenceEquals(lduniad.ad_info_cache, null))
				{
					// A texture narrower than 700 starts another download instead of showing.
					if (this.ad_tex.width >= 700)
					{
						lduniad.last_show_time = Time.time;
						this.show_ad();
					}
					else
					{
						this.StartCoroutine_Auto(this.download_ad_tex());
					}
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator download_ad()
	{
		var form = new WWWForm();
		form.AddField("game_id", this.game_id);
		form.AddField("platform", this.game_platform);
		WWW www = new WWW(this.lduniad_url, form);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			print(www.text);
			var _ad_info_obj = (ad_all)null;
			_ad_info_obj = JsonUtility.FromJson<ad_all>(www.text);
			if (!object.ReferenceEquals(_ad_info_obj, null))
			{
				if (_ad_info_obj.ad_info.Length > 0)
				{
					this.ad_info_cache_watch = _ad_info_obj;
					lduniad.ad_info_cache = _ad_info_obj;
					this.get_next_show_ad_id();
					// Sized to the ad list so each texture slot matches its ad index.
					lduniad.tex_cache = new Texture2D[lduniad.ad_info_cache.ad_info.Length];
					this.StartCoroutine_Auto(this.download_ad_tex());
				}
			}
		}
	}

	/// <summary>
	/// Cumulative weighted pick. With weights 1 and 3 (sum 4) and a draw of 0.5, index 0 reaches
	/// 0.25 and is passed, and index 1 reaches 1.0 and is chosen. An already shown index is
	/// skipped, and later entries also pass the test, so the next unshown one wins. If none
	/// qualifies, the choice is uniform.
	/// </summary>
	public virtual void get_next_show_ad_id()
	{
		this.cur_ad_id = 99;
		float _rnd_num = default(float);
		float _weight = default(float);
		float _weight_sum = default(float);
		_rnd_num = UnityEngine.Random.value;
		if (!object.ReferenceEquals(lduniad.ad_info_cache, null))
		{
			if (lduniad.last_show_time == 0)
			{
				for (int _i = 0; _i < lduniad.ad_info_cache.ad_info.Length; _i++)
				{
					_weight_sum += lduniad.ad_info_cache.ad_info[_i].weight;
				}
				for (int _j = 0; _j < lduniad.ad_info_cache.ad_info.Length; _j++)
				{
					_weight += lduniad.ad_info_cache.ad_info[_j].weight;
					if (_rnd_num <= _weight / _weight_sum)
					{
						if (!lduniad.showed_ad_id.Contains(_j))
						{
							this.cur_ad_id = _j;
							break;
						}
					}
				}
				if (this.cur_ad_id == 99)
				{
					this.cur_ad_id = UnityEngine.Random.Range(0, lduniad.ad_info_cache.ad_info.Length);
				}
			}
			else
			{
				// After the first show, only_first == 1 entries are left out of the weights.
				for (int _i = 0; _i < lduniad.ad_info_cache.ad_info.Length; _i++)
				{
					if (lduniad.ad_info_cache.ad_info[_i].only_first == 0)
					{
						_weight_sum += lduniad.ad_info_cache.ad_info[_i].weight;
					}
				}
				for (int _j = 0; _j < lduniad.ad_info_cache.ad_info.Length; _j++)
				{
					if (lduniad.ad_info_cache.ad_info[_j].only_first == 0)
					{
						_weight += lduniad.ad_info_cache.ad_info[_j].weight;
						if (_rnd_num <= _weight / _weight_sum)
						{
							if (!lduniad.showed_ad_id.Contains(_j))
							{
								this.cur_ad_id = _j;
								break;
							}
						}
					}
				}
				if (this.cur_ad_id == 99)
				{
					// The uniform fallback redraws up to three times to avoid only_first entries,
					// but the last draw is kept as is.
					this.cur_ad_id = UnityEngine.Random.Range(0, lduniad.ad_info_cache.ad_info.Length);
					if (lduniad.ad_info_cache.ad_info[this.cur_ad_id].only_first == 1)
					{
						this.cur_ad_id = UnityEngine.Random.Range(0, lduniad.ad_info_cache.ad_info.Length);
					}
					if (lduniad.ad_info_cache.ad_info[this.cur_ad_id].only_first == 1)
					{
						this.cur_ad_id = UnityEngine.Random.Range(0, lduniad.ad_info_cache.ad_info.Length);
					}
					if (lduniad.ad_info_cache.ad_info[this.cur_ad_id].only_first == 1)
					{
						this.cur_ad_id = UnityEngine.Random.Range(0, lduniad.ad_info_cache.ad_info.Length);
					}
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator download_ad_tex()
	{
		// Downloads only when this index has no cached texture. Images no wider than 760 are
		// dropped, leaving ad_tex unchanged.
		if (!object.ReferenceEquals(lduniad.ad_info_cache.ad_info, null) && !lduniad.tex_cache[this.cur_ad_id])
		{
			WWW _www = null;
			_www = new WWW(lduniad.ad_info_cache.ad_info[this.cur_ad_id].pic);
			yield return _www;
			if (string.IsNullOrEmpty(_www.error))
			{
				if (_www.texture)
				{
					if (_www.texture.width > 760)
					{
						this.ad_tex = _www.texture;
						lduniad.tex_cache[this.cur_ad_id] = this.ad_tex;
					}
				}
			}
		}
		else if (lduniad.tex_cache[this.cur_ad_id])
		{
			this.ad_tex = lduniad.tex_cache[this.cur_ad_id];
			MonoBehaviour.print("use cache tex!");
		}
	}

	public virtual void show_ad()
	{
		// Disabling the UICamera stops the game UI from receiving the click that is meant for the
		// ad.
		this.ad_plane.GetComponent<Renderer>().material.mainTexture = this.ad_tex;
		if (this.uicamera)
		{
			this.uicamera.enabled = false;
		}
		this.ad_plane.SetActive(true);
		this.in_show = true;
		this.showed = true;
		// The index is added once; showed stops this instance from showing a second ad.
		if (!lduniad.showed_ad_id.Contains(this.cur_ad_id))
		{
			var _array = new UnityScript.Lang.Array(lduniad.showed_ad_id);
			_array.Add(this.cur_ad_id);
			lduniad.showed_ad_id = _array.ToBuiltin(typeof(int)) as int[];
		}
		lduniad.ad_info_cache.ad_info[this.cur_ad_id].showed_time++;
	}

	public virtual void open_ad()
	{
		Application.OpenURL(lduniad.ad_info_cache.ad_info[this.cur_ad_id].url);
		this.close_ad();
	}

	public virtual void close_ad()
	{
		if (this.uicamera)
		{
			this.uicamera.enabled = true;
		}
		this.in_show = false;
		this.ad_plane.SetActive(false);
	}

	public virtual void Update()
	{
		if (this.in_show)
		{
			if (Input.GetMouseButtonUp(0))
			{
				var _ray = default(Ray);
				// Needs a Camera on this GameObject; only a left-button release whose ray hits
				// within 100 units counts.
				_ray = this.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				var _hit = default(RaycastHit);
				if (Physics.Raycast(_ray, out _hit, 100))
				{
					if (object.ReferenceEquals(_hit.collider.gameObject, this.ad_plane))
					{
						this.open_ad();
					}
					else
					{
						if (object.ReferenceEquals(_hit.collider.gameObject, this.close_button))
						{
							this.close_ad();
						}
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
