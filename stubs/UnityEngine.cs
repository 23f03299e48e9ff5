// Stand-in for the Unity engine (not rebuilt): the members the game's scripts call, plus the
// player loop and input that the host (example/) drives. No rendering, physics or real audio.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A GameObject is cloned with its components and children; for a component, the clone of
		// its object is made and the matching component of the clone is returned.
		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is Component c)
			{
				GameObject copy = GameObject.Clone(c.gameObject);
				return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
			}
			return (T)(Object)GameObject.Clone(original as GameObject);
		}

		/// <summary>
		/// Destroying a component here destroys its whole GameObject, marked at once with OnDestroy
		/// sent on the spot, unlike Unity, which removes only that component and destroys after the
		/// current update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			if (go.destroyed)
			{
				return;
			}
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b && b.awoken)
				{
					b.Send("OnDestroy");
				}
			}
			for (int i = 0; i < go.transform.childCount; i++)
			{
				Destroy(go.transform.GetChild(i).gameObject);
			}
		}

		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;
		private bool active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// No OnEnable, OnDisable or Awake is sent when the flag changes, unlike Unity, which sends
		/// them at once; a newly shown script is awoken only by the next frame.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
		}

		/// <summary>
		/// Awake waits for the next RunFrame here, while Unity runs it inside AddComponent on an
		/// active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return null;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				mb.awoken = mb.started = false;
				PlayerLoop.behaviours.Add(mb);
			}
			else if (c is AudioSource source)
			{
				PlayerLoop.sources.Add(source);
			}
		}

		/// <summary>
		/// The copy keeps the original's name, and its components are shallow copies whose
		/// references still point at the original's objects, unlike Unity, which appends (Clone)
		/// and remaps references within the copied hierarchy.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = original.active;
			copy.transform.localPosition = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			for (int i = 1; i < original.components.Count; i++)
			{
				copy.Attach(original.components[i].Copy());
			}
			foreach (Transform child in original.transform.children)
			{
				Clone(child.gameObject).transform.SetParentLocal(copy.transform, child.localPosition);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Only parent positions are added up here; parent rotation and scale are ignored, unlike
		/// in Unity.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParentLocal(value, position - (value == null ? Vector3.zero : value.position)); }
		}

		internal void SetParentLocal(Transform value, Vector3 local)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
			localPosition = local;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// The routine first runs in the next frame after Update, resumes every frame whatever it
		/// yields, and keeps running when its object is deactivated or destroyed, unlike Unity,
		/// which runs it to its first yield at once and stops it with its object.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.coroutines.Add(routine);
		}

		static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

		// Message methods are found by name, private or not and on base classes too, as the engine
		// finds them.
		internal void Send(string message)
		{
			if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
			{
				for (System.Type type = GetType(); method == null && type != null; type = type.BaseType)
				{
					method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				}
				messages[(GetType(), message)] = method;
			}
			if (method != null)
			{
				method.Invoke(this, null);
			}
		}
	}

	/// <summary>
	/// The engine's frame, stood in for by one static call per frame from the host.
	/// </summary>
	public static class PlayerLoop
	{
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<AudioSource> sources = new List<AudioSource>();
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();
		static float fixedTime;

		// Destroys every object, as loading a new scene does.
		public static void Clear()
		{
			foreach (MonoBehaviour b in behaviours)
			{
				Object.Destroy(b.gameObject);
			}
			behaviours.Clear();
			sources.Clear();
			coroutines.Clear();
			fixedTime = 0;
		}

		public static void RunFrame(float deltaTime)
		{
			behaviours.RemoveAll(b => b.destroyed);
			float scaledTime = deltaTime * Time.timeScale;
			// This is the raw scaled frame time, not smoothed as in Unity; LateUpdate and OnEnable
			// are never sent.
			Time.smoothDeltaTime = scaledTime;
			ForEachLive(b => !b.awoken, b => { b.awoken = true; b.Send("Awake"); }, false);
			ForEachLive(b => b.awoken && !b.started, b => { b.started = true; b.Send("Start"); }, true);
			Time.deltaTime = Time.fixedDeltaTime;
			for (fixedTime += scaledTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
			{
				ForEachLive(b => b.started, b => b.Send("FixedUpdate"), true);
			}
			Time.deltaTime = scaledTime;
			ForEachLive(b => b.started, b => b.Send("Update"), true);
			foreach (IEnumerator routine in coroutines.ToArray())
			{
				if (!routine.MoveNext())
				{
					coroutines.Remove(routine);
				}
			}
			foreach (AudioSource source in sources)
			{
				source.Advance(deltaTime);
			}
			Input.mouseDown = Input.mouseUp = false;
		}

		static void ForEachLive(System.Predicate<MonoBehaviour> when, System.Action<MonoBehaviour> act, bool needsEnabled)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy && (b.enabled || !needsEnabled) && when(b))
				{
					act(b);
				}
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return System.Math.Abs(f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * System.Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// max is excluded.
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Time
	{
		// The fixed step inside FixedUpdate, the frame's time elsewhere; the frame's time and the
		// fixed steps are scaled by timeScale, so at 0 nothing moves.
		public static float deltaTime;
		public static float smoothDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes, unlike Unity, where these report the current screen.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	/// <summary>
	/// Mouse input of the current frame, set by the host and cleared when the frame ends.
	/// </summary>
	public static class Input
	{
		public static bool mouseDown;
		public static bool mouseUp;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}
	}

	/// <summary>
	/// Saved values, kept in a plain text file of "key value" lines so that they survive a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		public static void Load(string path)
		{
			file = path;
			values = new Dictionary<string, int>();
			if (System.IO.File.Exists(file))
			{
				foreach (string line in System.IO.File.ReadAllLines(file))
				{
					string[] parts = line.Split(' ');
					values[parts[0]] = int.Parse(parts[1]);
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			if (values == null)
			{
				Load(file);
			}
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			GetInt(key);
			values[key] = value;
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
			{
				lines.Add(pair.Key + " " + pair.Value);
			}
			System.IO.File.WriteAllLines(file, lines);
		}
	}

	public class AudioClip : Object
	{
		public float length;

		// A silent placeholder clip.
		public static AudioClip Create(string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time;
		public float pitch = 1f;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying;
		private bool paused;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; time = 0; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }

		public void PlayOneShot(AudioClip oneShot)
		{
			oneShots.Add(oneShot);
		}

		internal void Advance(float deltaTime)
		{
			if (!isPlaying || clip == null)
			{
				return;
			}
			time += deltaTime * pitch;
			if (time >= clip.length)
			{
				if (loop)
				{
					time -= clip.length;
				}
				else
				{
					Stop();
				}
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float startLifetime;
		public float startSpeed;
		public Color startColor;
		private float rateConstant;

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }

		public struct EmissionModule
		{
			internal ParticleSystem system;

			public MinMaxCurve rate
			{
				get { return new MinMaxCurve { constant = system.rateConstant }; }
				set { system.rateConstant = value.constant; }
			}
		}

		public struct MinMaxCurve
		{
			public float constant;
		}
	}

	public class Animator : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// A field the host sets, unlike Unity, where Camera.main looks up the enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main;
		public float orthographicSize = 5f;
		public float aspect = 9f / 16f;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
	}

	public class BoxCollider : Behaviour
	{
	}

	public class Material
	{
		public Color color;
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();
	}

	public class HideInInspector : System.Attribute
	{
	}

	public class WaitForEndOfFrame
	{
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active;

		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void LoadAchievements(System.Action<SocialPlatforms.IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportScore(long score, string board, System.Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadAchievements(System.Action<IAchievement[]> callback);
		void ReportScore(long score, string board, System.Action<bool> callback);
		void ReportProgress(string achievementID, double progress, System.Action<bool> callback);
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
	}

	public interface ILocalUser
	{
		void Authenticate(System.Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		bool completed { get; }
	}
}
