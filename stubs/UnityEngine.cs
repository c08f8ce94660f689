// Plain stand-in for Unity, its renderer, physics, sound output and the Android device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine {
	/// <summary>
	/// Destroy does nothing here, unlike Unity, which removes the object.
	/// </summary>
	public class Object { public string name; public static void Destroy(Object obj) {} }
	public class SerializeField : Attribute {}
	public record struct Vector2(float x, float y);
	public struct Vector3 { public float x, y, z; }
	public record struct Rect(float x, float y, float width, float height);
	public class Transform { public Vector3 position; }
	public enum KeyCode { Escape }
	public enum TextureFormat { RGB24 }

	public class GameObject : Object {
		public static List<GameObject> all = new();
		public string tag;
		public bool activeSelf = true;
		public Transform transform = new();
		private List<Component> components = new();
		public GameObject(string name) { this.name = name; all.Add(this); }
		/// <summary>
		/// Only the flag changes here; Unity would also send OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.tag == tag);
		public T GetComponent<T>() => (T)(object)components.Find(c => c is T);
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			component.Send("Awake", null);
			return component;
		}
		/// <summary>
		/// A message that no component handles is silently ignored here. With its default options,
		/// Unity logs an error instead.
		/// </summary>
		public void SendMessage(string message, object value = null) { foreach (Component c in components) c.Send(message, value); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.tag == tag;
		internal object Send(string message, object value) {
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke(this, method.GetParameters().Length > 0 ? new[] { value } : null);
		}
	}

	public class MonoBehaviour : Component {
		public static void print(object message) => Console.WriteLine(message);
		public void StartCoroutine(string method) => StartCoroutine((IEnumerator)Send(method, null));
		public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
	}

	public class WaitForSeconds(float seconds) { public float left = seconds; }
	public class WaitForEndOfFrame {}

	public static class Engine {
		public static Action<int> build;
		public static bool quit;
		private static List<IEnumerator> waiting = new();
		internal static int next = -1;

		public static void Load(int level) {
			Unload();
			build(Application.loadedLevel = level);
			Send("Start", GameObject.all);
		}

		public static void Unload() {
			Send("OnDestroy", GameObject.all);
			GameObject.all.Clear();
			waiting.Clear();
		}

		public static void Frame() {
			Time.deltaTime = 0.02f * Time.timeScale;
			List<GameObject> active = GameObject.all.FindAll(g => g.activeSelf);
			Send("Update", active);
			Resume(false);
			Send("LateUpdate", active);
			Resume(true);
			Input.key = null;
			if (next >= 0) Load(next);
			next = -1;
		}

		internal static void Run(IEnumerator routine) { if (routine.MoveNext()) waiting.Add(routine); }

		private static void Send(string message, List<GameObject> objects) { foreach (GameObject g in objects) g.SendMessage(message); }

		private static void Resume(bool endOfFrame) {
			foreach (IEnumerator routine in waiting.ToArray())
				if (routine.Current is WaitForEndOfFrame ? endOfFrame : !endOfFrame && (routine.Current is not WaitForSeconds wait || (wait.left -= Time.deltaTime) <= 0)) {
					waiting.Remove(routine);
					Run(routine);
				}
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static bool isEditor;
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Program")).FullName;
		public static void LoadLevel(int level) => Engine.next = level;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
		public static void Quit() => Engine.quit = true;
	}

	public static class Time { public static float timeScale = 1, deltaTime; }
	/// <summary>
	/// The size is fixed here; Unity reports the real display size.
	/// </summary>
	public static class Screen { public const int width = 320, height = 480; }

	public static class Input {
		public static string key;
		public static bool GetMouseButtonDown(int button) => key == "Mouse" + button;
		public static bool GetKeyDown(KeyCode code) => code.ToString() == key;
	}

	public static class Random {
		private static System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	/// <summary>
	/// Values live only in memory for the life of the process, unlike Unity, which writes them to
	/// persistent storage.
	/// </summary>
	public static class PlayerPrefs {
		private static Dictionary<string, int> values = new();
		public static int GetInt(string key) => values.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public class Material : Object { public Vector2 mainTextureOffset; }
	public class Renderer : Component { public Material material; }
	public class Rigidbody2D : Component { public Vector2 velocity; }
	public class Collider2D : Component {}
	public class AudioClip : Object {}
	/// <summary>
	/// Prints the clip name instead of playing sound.
	/// </summary>
	public class AudioSource : Component { public void PlayOneShot(AudioClip clip) => Console.WriteLine(clip.name); }

	public class Texture2D(int width, int height, TextureFormat format, bool mipChain) : Object {
		/// <summary>
		/// ReadPixels and Apply do nothing, so EncodeToPNG always gives an all-black image; Unity
		/// copies real screen pixels.
		/// </summary>
		public void ReadPixels(Rect source, int x, int y) {}
		public void Apply() {}
		public byte[] EncodeToPNG() {
			MemoryStream png = new();
			new ImageWriter().WritePng(new byte[width * height * 3], width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}

	/// <summary>
	/// Calls are printed and never reach Java. Returned values are built from the object name and
	/// the member name.
	/// </summary>
	public class AndroidJavaObject(string name) {
		public override string ToString() => name;
		public void Call(string method, params object[] args) { Console.WriteLine($"{name}.{method}({string.Join(", ", args)})"); }
		public T Call<T>(string method, params object[] args) { Call(method, args); return GetStatic<T>(method); }
		public T CallStatic<T>(string method, params object[] args) => Call<T>(method, args);
		public T GetStatic<T>(string field) => (T)(typeof(T) == typeof(string) ? name + "." + field : (object)new AndroidJavaObject(name + "." + field));
	}

	public class AndroidJavaClass(string name) : AndroidJavaObject(name) {}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}
