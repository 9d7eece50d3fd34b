// Engine stand-in: time, screen, input (set by the host each frame), application and level
// loading, file-backed PlayerPrefs, Resources, Debug, WWW (a real HTTP GET) and sphere physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720 in this stub, whatever the window, unlike Unity, which
		/// reports the current screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum KeyCode
	{
		None, Escape, Space, Return, F1, F2, F3, F4, F5, Alpha0, Alpha1, Alpha2, Alpha3,
		UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
		public static int touchCount;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		/// <summary>
		/// The index is ignored and the mouse position is returned even when touchCount is 0; Unity
		/// gives each finger's own data and throws for an index out of range.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { position = mousePosition }; }

		/// <summary>Host side: holds or lets go a key; a press counts as down in the next frame only.</summary>
		public static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld && held.Add(key)) down.Add(key);
			if (!isHeld) held.Remove(key);
		}
		public static void SetMouseButton(int button, bool isHeld)
		{
			if (isHeld && !mouseHeld[button]) mouseDown[button] = true;
			if (!isHeld && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = isHeld;
		}
		/// <summary>Host side: ends the frame's key and button presses.</summary>
		public static void EndFrame()
		{
			down.Clear();
			Array.Clear(mouseDown, 0, 3);
			Array.Clear(mouseUp, 0, 3);
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public class AsyncOperation { }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int loadedLevel { get { return Array.IndexOf(Engine.BuildOrder, Engine.LoadedLevelName); } }
		public static bool isLoadingLevel { get { return Engine.PendingLevel != null; } }
		public static void LoadLevel(string name) { Engine.PendingLevel = name; }
		public static void LoadLevel(int index) { Engine.PendingLevel = Engine.BuildOrder[index]; }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.PendingLevel = name; return new AsyncOperation(); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The body is empty here, while Unity breaks into an attached native debugger.
		/// </summary>
		public static void DebugBreak() { }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>Host side: the file the prefs live in; what it holds is read now.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Uri.UnescapeDataString(parts[1]), value = Uri.UnescapeDataString(parts[2]);
				values[key] = parts[0] == "I" ? (object)int.Parse(value) : value;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		/// <summary>
		/// Each Set writes the whole file at once here, while Unity keeps changes in memory until
		/// Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }

		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(p => (p.Value is int ? "I" : "S") + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value.ToString())));
		}
	}

	public static class Resources
	{
		/// <summary>Host side: the assets Load finds, by path.</summary>
		public static readonly Dictionary<string, Object> Entries = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		// A component type gives that component of the prefab.
		public static Object Load(string path, Type type)
		{
			Object found;
			if (!Entries.TryGetValue(path, out found)) return null;
			if (found is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)found).GetComponent(type);
			return type.IsInstanceOfType(found) ? found : null;
		}
	}

	// The request is made when the object is created, so it has finished when it is yielded.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public string text = "", error;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				HttpResponseMessage response = client.GetAsync(url).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Collider collider;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) all.Add((Collider)c);
			return all;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }

		// The nearest sphere the ray enters within the distance; a sphere holding the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = Vector3.Normalize(direction);
			bool found = false;
			foreach (Collider c in Colliders())
			{
				// Triggers are always skipped in this stub, while Unity raycasts hit trigger
				// colliders by default.
				if (c.isTrigger) continue;
				Vector3 oc = origin - c.transform.position;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - c.radius * c.radius, disc = b * b - cc;
				if (cc <= 0 || disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0 || t > distance || (found && t >= hitInfo.distance)) continue;
				found = true;
				hitInfo.distance = t;
				hitInfo.point = origin + d * t;
				hitInfo.normal = Vector3.Normalize(hitInfo.point - c.transform.position);
				hitInfo.collider = c;
			}
			return found;
		}

		// Moves non-kinematic bodies by their velocity, then sends contact messages once per touch
		// and stops bodies at the surface of what they touch (a body without a rigidbody holds them).
		internal static void Step()
		{
			// No gravity is applied here, so a body only moves by the velocity scripts give it,
			// unlike a Unity rigidbody, which falls by default.
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic && go.activeInHierarchy) go.transform.position += body.velocity * Time.deltaTime;
			}
			List<Collider> colliders = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in colliders)
			{
				Rigidbody body = a.attachedRigidbody;
				if (body == null && !a.isTrigger) continue;
				foreach (Collider b in colliders)
				{
					if (b.gameObject == a.gameObject || a.destroyed || b.destroyed) continue;
					Vector3 apart = a.transform.position - b.transform.position;
					if (apart.magnitude >= a.radius + b.radius) continue;
					var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
					if (now.Add(key) && !touching.Contains(key)) Contact(a, b);
					if (a.isTrigger || b.isTrigger || body == null || body.isKinematic) continue;
					Vector3 n = Vector3.Normalize(apart);
					body.transform.position = b.transform.position + n * (a.radius + b.radius);
					float inward = Vector3.Dot(body.velocity, n);
					if (b.attachedRigidbody == null) body.velocity = Vector3.zero;
					else if (inward < 0) body.velocity -= n * inward;
				}
			}
			touching = now;
		}

		/// <summary>
		/// Only the enter messages are sent in this stub; Unity also sends OnCollisionStay,
		/// OnCollisionExit, OnTriggerStay and OnTriggerExit.
		/// </summary>
		static void Contact(Collider a, Collider b)
		{
			if (a.isTrigger || b.isTrigger)
			{
				SendAll(a.gameObject, "OnTriggerEnter", b);
				SendAll(b.gameObject, "OnTriggerEnter", a);
				return;
			}
			Vector3 va = a.attachedRigidbody == null ? Vector3.zero : a.attachedRigidbody.velocity;
			Vector3 vb = b.attachedRigidbody == null ? Vector3.zero : b.attachedRigidbody.velocity;
			Vector3 n = Vector3.Normalize(a.transform.position - b.transform.position);
			SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = b.transform.position + n * b.radius, normal = n } } });
			SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = a.transform.position - n * a.radius, normal = -n } } });
		}

		/// <summary>
		/// Disabled behaviours get no message here, while Unity sends collision messages to
		/// disabled MonoBehaviours as well.
		/// </summary>
		static void SendAll(GameObject go, string message, object argument)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && c.started) Engine.Send(c, message, argument);
		}
	}
}
