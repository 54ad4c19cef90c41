// Stand-in of the Unity engine: the frame that the host calls, coroutines, time, input, the
// application, PlayerPrefs, the camera, rendering, sound and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unity's player loop. Nothing runs by itself: the host calls Frame.
	/// </summary>
	internal static class Engine
	{
		class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal object wait;
			internal int frame;
			internal float resumeAt;
		}

		static readonly List<Routine> routines = new List<Routine>();
		static int frameCount;

		/// <summary>
		/// One frame of 1/60 s: Start where due, FixedUpdate, the physics step, Update, coroutines,
		/// the end of the frame, then the mouse's one-frame flags clear.
		/// </summary>
		internal static void Frame()
		{
			frameCount++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (var script in Scripts())
				if (!script.started && script.isActiveAndEnabled)
				{
					script.started = true;
					script.Send("Start");
				}
			Send("FixedUpdate");
			Physics2D.Step(Time.deltaTime);
			Send("Update");
			foreach (var routine in routines.ToArray())
				if (!(routine.wait is WaitForEndOfFrame) && routine.frame < frameCount && Time.time >= routine.resumeAt)
					Resume(routine);
			foreach (var routine in routines.ToArray())
				if (routine.wait is WaitForEndOfFrame)
					Resume(routine);
			Input.EndFrame();
		}

		/// <summary>
		/// Sends a message to every running script, as Unity does with OnApplicationPause.
		/// </summary>
		internal static void Send(string message, params object[] args)
		{
			foreach (var script in Scripts())
				if (script.started && script.isActiveAndEnabled)
					script.Send(message, args);
		}

		static MonoBehaviour[] Scripts()
		{
			return GameObject.all.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Resume(new Routine { owner = owner, body = body });
		}

		static void Resume(Routine routine)
		{
			routines.Remove(routine);
			if (!routine.owner.isActiveAndEnabled || !routine.body.MoveNext())
				return;
			routine.wait = routine.body.Current;
			routine.frame = frameCount;
			routine.resumeAt = Time.time + ((routine.wait as WaitForSeconds)?.seconds ?? 0f);
			routines.Add(routine);
		}

		/// <summary>
		/// Puts everything back to a new launch: no objects, no time, no input, sound on, and
		/// PlayerPrefs read again from their file.
		/// </summary>
		internal static void Reset()
		{
			foreach (var gameObject in GameObject.all.ToArray())
				Object.Destroy(gameObject);
			routines.Clear();
			Physics2D.Reset();
			Input.Release();
			Input.EndFrame();
			Time.time = 0f;
			Time.timeScale = 1f;
			AudioListener.pause = false;
			PlayerPrefs.Reload();
			Social.Active = null;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer
	}

	public static class Application
	{
		/// <summary>
		/// Builds a level, given its name or index; the host registers it.
		/// </summary>
		internal static Action<object> levelLoader;

		public static int targetFrameRate { get; set; }
		public static string persistentDataPath { get; internal set; } = ".";
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel(string name)
		{
			Load(name);
		}

		public static void LoadLevel(int index)
		{
			Load(index);
		}

		static void Load(object level)
		{
			foreach (var gameObject in GameObject.all.ToArray())
				if (gameObject.transform.parent == null && !gameObject.keep)
					Object.Destroy(gameObject);
			levelLoader(level);
		}
	}

	/// <summary>
	/// Kept in a file in persistentDataPath, so settings outlive a launch.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				return values ??= File.Exists(FilePath)
					? File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
					: new Dictionary<string, int>();
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out var value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
		}

		internal static void Reload()
		{
			values = null;
		}
	}

	public enum TouchPhase
	{
		Began,
		Ended
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// A mouse and no touch screen. The host presses, moves and releases the mouse.
	/// </summary>
	public static class Input
	{
		static bool down, up, held;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		internal static void Press(Vector3 screenPoint)
		{
			mousePosition = screenPoint;
			down = held = true;
		}

		internal static void Move(Vector3 screenPoint)
		{
			mousePosition = screenPoint;
		}

		internal static void Release()
		{
			up = held;
			held = false;
		}

		internal static void EndFrame()
		{
			down = up = false;
		}
	}

	/// <summary>
	/// An orthographic camera over a screen 960 pixels high.
	/// </summary>
	public class Camera : Behaviour
	{
		const float ScreenHeight = 960f;

		public float orthographicSize;
		public float aspect;

		public static Camera main { get { return FindObjectOfType<Camera>(); } }

		float UnitsPerPixel { get { return 2f * orthographicSize / ScreenHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3((position.x - aspect * ScreenHeight / 2f) * UnitsPerPixel, (position.y - ScreenHeight / 2f) * UnitsPerPixel, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var offset = position - transform.position;
			return new Vector3(offset.x / UnitsPerPixel + aspect * ScreenHeight / 2f, offset.y / UnitsPerPixel + ScreenHeight / 2f, offset.z);
		}
	}

	/// <summary>
	/// Nothing is drawn here; the renderer keeps what the scripts set.
	/// </summary>
	public class Renderer : Component
	{
		Material instance;

		public Material material
		{
			get { return instance ??= new Material(null); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public int sortingOrder;
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;

		public Material(Shader shader)
		{
		}

		public bool SetPass(int pass)
		{
			return true;
		}
	}

	/// <summary>
	/// Immediate-mode drawing; nothing is drawn.
	/// </summary>
	public static class GL
	{
		public const int QUADS = 7;

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color color) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	/// <summary>
	/// No assets here: null unless the host or a test registered one.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return assets.TryGetValue(path, out var asset) ? asset : null;
		}
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Prints the source's name, unless the listener is paused.
		/// </summary>
		public void Play()
		{
			if (!AudioListener.pause)
				Console.WriteLine("[sound] " + name);
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
