// Stand-in for the game engine's runtime: the frame loop and messages, scenes, input driven by the
// host, time, screen, cursor, GUI, animation events, camera maths and the text screen (`Look`).
// Written from the calls that the scripts in src/ make; no renderer, audio or editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	// The host's side of the engine: it registers scenes, steps frames and reads the text screen.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<string> drawn = new List<string>();
		internal static string pendingScene, activeScene = "";
		static bool building;
		static Collider mouseOver;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		// Marks a hierarchy built by the host as a prefab: an asset, never woken or updated.
		public static GameObject MakePrefab(GameObject go)
		{
			go.asset = true;
			return go;
		}

		// Ends the run's world: every object, input, physics rule and setting goes back to its start.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyTree(go);
			pendingDestroy.Clear();
			pendingScene = null;
			mouseOver = null;
			Input.Reset();
			Physics.Reset();
			Screen.SetResolution(1024, 768, false);
			QualitySettings.SetQualityLevel(0);
			Cursor.current = null;
			Application.quit = false;
			Random.InitState(1);
		}

		internal static bool CanWake(GameObject go) => !building && !go.isAsset;

		internal static void Wake(GameObject go)
		{
			if (!CanWake(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken) Wake(mb);
			foreach (Transform child in go.transform.children.ToArray())
				Wake(child.gameObject);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Send(mb, "Awake");
		}

		internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(go => !go.destroyed && go.activeInHierarchy && !go.isAsset);

		internal static List<T> LiveComponents<T>() => Live().SelectMany(go => go.components.OfType<T>()).ToList();

		internal static IEnumerable<T> Running<T>() where T : Behaviour
		{
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
					if (c is T b && b.enabled && !b.destroyed && go.activeInHierarchy) yield return b;
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + e.StackTrace?.Split('\n').FirstOrDefault());
			}
		}

		// Calls a message by name, private methods too, as the engine does.
		internal static void Send(Component c, string message, params object[] args)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				methods[(type, message)] = m;
			}
			if (m != null) Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : args));
		}

		internal static void SendMessage(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Send(mb, message, args);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Running<MonoBehaviour>())
				if (mb.started) Send(mb, message);
		}

		// One frame: Start, FixedUpdate, physics, mouse-over, Update, animators, OnGUI, then
		// pending Destroys and a pending scene load.
		public static void Step()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in Running<MonoBehaviour>())
					if (mb.awoken && !mb.started) { mb.started = any = true; Send(mb, "Start"); }
			}
			// FixedUpdate runs exactly once per frame in this stub. Unity runs it zero or more
			// times per frame to keep a fixed step.
			Each("FixedUpdate");
			Physics.Step();
			MouseOver();
			Each("Update");
			foreach (Animator a in Running<Animator>()) a.Tick(Time.deltaTime);
			drawn.Clear();
			GUI.color = Color.white;
			Each("OnGUI");
			Input.EndFrame();
			Time.time += Time.deltaTime;
			Flush();
		}

		static void MouseOver()
		{
			Camera cam = Camera.main;
			Collider hit = null;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit h, cam.farClipPlane)) hit = h.collider;
			if (hit == mouseOver) return;
			if (mouseOver) SendMessage(mouseOver.gameObject, "OnMouseExit");
			mouseOver = hit;
			if (hit) SendMessage(hit.gameObject, "OnMouseEnter");
		}

		// Carries out pending Destroys and a pending scene load.
		public static void Flush()
		{
			DestroyPending();
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept) DestroyTree(go);
			mouseOver = null;
			activeScene = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) Wake(go);
			DestroyPending();
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] pending = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in pending)
				{
					if (o is GameObject go) DestroyTree(go);
					else if (o is Transform t) DestroyTree(t.gameObject);
					else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
					else o.destroyed = true;
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			go.transform.SetParent(null, false);
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
				foreach (Component c in t.gameObject.components) c.destroyed = true;
			}
		}

		static string Pixel(Vector3 p) => $"({p.x:0}, {p.y:0})";

		static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

		// The text screen: scene, screen, cursor, what OnGUI drew and each active object that shows
		// something, one a line.
		public static string Look()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine($"scene {activeScene}, screen {Screen.width}x{Screen.height}, quality {QualitySettings.GetQualityLevel()}, cursor {(Cursor.current ? Cursor.current.name : "default")}");
			foreach (string d in drawn) sb.AppendLine("gui " + d);
			Camera cam = Camera.main;
			foreach (GameObject go in Live())
				foreach (Component c in go.components)
				{
					string shown = c switch
					{
						MeshRenderer r => $"mesh at {(cam ? "screen " + Pixel(cam.WorldToScreenPoint(go.transform.position)) + " " : "")}world {go.transform.position} {string.Join(", ", r.sharedMaterials.Select(m => m.name + " " + m.color))}",
						TextMesh tm => $"textmesh \"{tm.text}\"",
						UI.Text tx when tx.enabled => $"text \"{tx.text}\"",
						UI.InputField f => $"input \"{f.text}\"",
						UI.Image im when im.enabled => $"image {(im.sprite ? im.sprite.name : "none")} {im.color} fill {im.fillAmount:0.00}",
						_ => null
					};
					if (shown != null) sb.AppendLine(Path(go.transform) + ": " + shown);
				}
			return sb.ToString();
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts 0.02 s here, unlike Unity, where deltaTime is the measured frame time.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftShift = 304
	}

	public struct Touch { }

	// Input as the host drives it: keys, mouse buttons, axes and the pointer.
	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches => new Touch[0];
		public static bool anyKey => keys.Count > 0 || buttons.Any(b => b);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButton(int button) => buttons[button];
		public static bool GetMouseButtonDown(int button) => buttonsDown[button];
		public static bool GetMouseButtonUp(int button) => buttonsUp[button];
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

		public static void SetKey(KeyCode key, bool down)
		{
			if (!down) keys.Remove(key);
			else if (keys.Add(key)) keysDown.Add(key);
		}

		public static void SetMouseButton(int button, bool down)
		{
			if (down != buttons[button]) (down ? buttonsDown : buttonsUp)[button] = true;
			buttons[button] = down;
		}

		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		internal static void EndFrame()
		{
			keysDown.Clear();
			Array.Clear(buttonsDown);
			Array.Clear(buttonsUp);
		}

		internal static void Reset()
		{
			keys.Clear();
			axes.Clear();
			Array.Clear(buttons);
			EndFrame();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
		public static int GetQualityLevel() => level;
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static Texture2D current;
		/// <summary>
		/// Only the texture is kept, and the hotspot and cursor mode are ignored in this stub,
		/// unlike Unity.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		/// <summary>
		/// Records the texture name and the current GUI alpha for Look instead of drawing, and the
		/// position is ignored.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) => Engine.drawn.Add($"{(image ? image.name : "none")} alpha {color.a:0.00}");
	}

	public static class Application
	{
		public static bool quit;
		public static void Quit() => quit = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("log: " + message);
	}

	public static class Resources
	{
		/// <summary>
		/// Only components on GameObjects are found here. Unity's FindObjectsOfTypeAll also returns
		/// assets such as textures and materials.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.objects.ToArray().Where(go => !go.destroyed).SelectMany(go => go.components.OfType<T>()).ToArray();
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		/// <summary>
		/// Copies only the name and colour, whereas Unity's copy constructor copies the shader and
		/// all of its properties.
		/// </summary>
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component { }

	public class MeshRenderer : Renderer
	{
		[SerializeField] Material[] shared = new Material[0];
		[NonSerialized] bool instanced;

		public Material[] sharedMaterials { get => shared; set { shared = value; instanced = false; } }

		// The first use gives the renderer its own copies, named "NAME (Instance)".
		public Material[] materials
		{
			get
			{
				if (!instanced) shared = Array.ConvertAll(shared, m => new Material(m) { name = m.name + " (Instance)" });
				instanced = true;
				return (Material[])shared.Clone();
			}
			set { shared = value; instanced = true; }
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public float spatialBlend;
		/// <summary>
		/// Does nothing in this stub, whereas Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	// Plays one named clip (or the first, when nobody plays one) and calls its events' methods on
	// the object's scripts when their time is reached.
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] AnimationClip clip;
		[NonSerialized] float time;
		[NonSerialized] HashSet<AnimationEvent> fired = new HashSet<AnimationEvent>();

		public void Play(string stateName)
		{
			// An unknown state name leaves no clip, so the next Tick plays the first clip. Unity
			// instead warns that the state could not be found.
			clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == stateName);
			time = 0;
			fired.Clear();
		}

		internal void Tick(float deltaTime)
		{
			if (clip == null)
			{
				if (runtimeAnimatorController == null || runtimeAnimatorController.animationClips.Length == 0) return;
				Play(runtimeAnimatorController.animationClips[0].name);
			}
			time += deltaTime;
			foreach (AnimationEvent e in clip.events)
				if (e.time <= time + 1e-4f && fired.Add(e)) Engine.SendMessage(gameObject, e.functionName);
		}
	}

	// Perspective, with the field of view measured vertically, from its transform.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;

		/// <summary>
		/// Returns the first running Camera, whereas Unity returns the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => Engine.Running<Camera>().FirstOrDefault();

		float Tan => MathF.Tan(fieldOfView * MathF.PI / 360f);
		float Aspect => (float)Screen.width / Screen.height;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / (l.z * Tan * Aspect) + 1) / 2, (l.y / (l.z * Tan) + 1) / 2, l.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			return new Ray(transform.position, transform.rotation * new Vector3((v.x * 2 - 1) * Tan * Aspect, (v.y * 2 - 1) * Tan, 1));
		}
	}

	// While playing, casts its particles along its forward up to range; each hit sends
	// OnParticleCollision(hit object) to the emitter's object.
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; } = true;
		public float range = 100;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
	}
}
