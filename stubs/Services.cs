// Stand-in for the Unity engine's input, camera, physics, rendering, sound, logging, time, files,
// JSON and Android bridge: just what the scripts in src/ and the host in example/ call.
using System;
using System.Text.Json;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	// Holds what the host set for the current frame. The host sets no mouse.
	public static class Input {
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Vector3 mousePosition { get { return new Vector3 (); } }

		public static bool GetMouseButton (int button) {
			return false;
		}

		public static bool GetMouseButtonDown (int button) {
			return false;
		}

		public static bool GetMouseButtonUp (int button) {
			return false;
		}

		public static float GetAxis (string axisName) {
			return 0f;
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	// Orthographic: orthographicSize world units from the middle of the screen to its top.
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.Scene) {
					if (go.GetComponent<Camera> () != null) return go.GetComponent<Camera> ();
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	// A box of size around its transform's position.
	public class Collider2D : Component {
		public Vector2 size = new Vector2 (1, 1);
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		// With a zero direction: the first live collider whose box holds the point.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			foreach (GameObject go in Engine.Scene) {
				Collider2D c = go.GetComponent<Collider2D> ();
				if (c != null) {
					Vector3 p = go.transform.position;
					if (Math.Abs (origin.x - p.x) <= c.size.x / 2 && Math.Abs (origin.y - p.y) <= c.size.y / 2) {
						return new RaycastHit2D { collider = c };
					}
				}
			}
			return new RaycastHit2D ();
		}
	}

	// Blank placeholder art: a name and no pixels.
	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	// Blank placeholder sound: a name and no samples.
	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void PlayOneShot (AudioClip c) {
			Console.WriteLine ("sound: " + c.name);
		}
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		// max is excluded.
		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public static class Application {
		public static string persistentDataPath = ".";
	}

	// The public fields of an object as JSON; unreadable JSON is an ArgumentException.
	public static class JsonUtility {
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson (object o) {
			return JsonSerializer.Serialize (o, o.GetType (), options);
		}

		public static T FromJson<T> (string json) {
			try {
				return JsonSerializer.Deserialize<T> (json, options);
			} catch (JsonException e) {
				throw new ArgumentException (e.Message, e);
			}
		}
	}

	// Reaches the phone's class by its simple name: the stand-in StepMeter beside this file.
	public class AndroidJavaClass {
		Type type;

		public AndroidJavaClass (string className) {
			string simpleName = className.Substring (className.LastIndexOf ('.') + 1);
			type = Array.Find (typeof (AndroidJavaClass).Assembly.GetTypes (), t => t.Name == simpleName);
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			return (T)type.GetMethod (methodName).Invoke (null, args);
		}

		public void CallStatic (string methodName, params object[] args) {
			type.GetMethod (methodName).Invoke (null, args);
		}
	}
}
