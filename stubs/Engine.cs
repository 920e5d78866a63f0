// Stand-in for the Unity engine's objects, scene and frames: just what the scripts in src/ and the
// host in example/ call. Not the engine itself; see ../shared/engine.md.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public string name { get; set; }

		// A destroyed object is null to == and false as a bool.
		public static implicit operator bool (Object o) {
			return o != null;
		}

		public static bool operator == (Object a, Object b) {
			bool aGone = (object)a == null || a.destroyed;
			bool bGone = (object)b == null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object o) {
			return o is Object other && this == other;
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		// Takes effect at the end of the frame.
		public static void Destroy (Object o) {
			// Unity removes a destroyed component from its object; this stub ignores Destroy on
			// anything but a GameObject.
			if (o is GameObject go) Engine.doomed.Add (go);
		}

		public static Object Instantiate (Object original) {
			GameObject copy = Engine.copy ((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			Engine.wake (copy);
			return copy;
		}

		/// <summary>
		/// This stub ignores the rotation, while Unity gives the copy that rotation.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component> ();

		internal GameObject () {
		}

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }

		// A RectTransform takes the place of the Transform, as in the engine.
		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			if (c is Transform t && components.Count > 0) {
				t.SetParent (transform.parent);
				transform.SetParent (null);
				components [0] = t;
			} else {
				components.Add (c);
			}
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default (T);
		}

		public static GameObject Find (string name) {
			return Engine.scene.Find (g => !g.destroyed && g.name == name);
		}

		public static GameObject FindWithTag (string tag) {
			return FindGameObjectWithTag (tag);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.scene.Find (g => !g.destroyed && g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.FindAll (g => !g.destroyed && g.tag == tag).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component copy () {
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;
		List<Invocation> invocations = new List<Invocation> ();

		class Invocation {
			public string method;
			public float due, repeatRate;
		}

		// Calls the method of that name, private or not, when time has passed and then every
		// repeatRate seconds of the engine's clock.
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			invocations.Add (new Invocation { method = methodName, due = Time.time + time, repeatRate = repeatRate });
		}

		internal override Component copy () {
			MonoBehaviour c = (MonoBehaviour)base.copy ();
			c.awake = c.started = false;
			c.invocations = new List<Invocation> ();
			return c;
		}

		internal void call (string method) {
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke (this, null);
		}

		internal void runInvocations () {
			foreach (Invocation i in invocations.ToArray ()) {
				if (Time.time >= i.due) {
					i.due += i.repeatRate;
					call (i.method);
				}
			}
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value); }
		}

		internal List<Transform> Children { get { return children; } }

		public void SetParent (Transform p) {
			if ((object)parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = p;
			if ((object)p != null) p.children.Add (this);
		}

		// A direct child by name.
		public Transform FindChild (string name) {
			return children.Find (c => c.gameObject.name == name);
		}

		internal override Component copy () {
			Transform t = (Transform)base.copy ();
			t.parentTransform = null;
			t.children = new List<Transform> ();
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}

	/// <summary>
	/// Unity adds the named component when a script carrying this attribute is added. In this stub,
	/// AddComponent ignores the attribute and the constructor drops the type.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public RequireComponent (Type type) {
		}
	}

	/// <summary>
	/// The host's side of the engine: it runs the frames, keeps prefabs out of the scene and clears
	/// the scene. example/ and the tests call it; the scripts don't.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<GameObject> doomed = new List<GameObject> ();

		public static IEnumerable<GameObject> Scene { get { return scene.FindAll (g => !g.destroyed); } }

		// Takes an object and its children out of the scene, to be copied by Instantiate.
		public static void Prefab (GameObject go) {
			scene.Remove (go);
			foreach (Transform child in go.transform.Children) Prefab (child.gameObject);
		}

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in behaviours ()) wake (b);
			foreach (MonoBehaviour b in behaviours ()) {
				if (!b.started) {
					b.started = true;
					b.call ("Start");
				}
			}
			foreach (MonoBehaviour b in behaviours ()) b.runInvocations ();
			foreach (MonoBehaviour b in behaviours ()) {
				if (b.started) b.call ("Update");
			}
			GameObject[] gone = doomed.ToArray ();
			doomed.Clear ();
			foreach (GameObject go in gone) kill (go);
		}

		// Destroys the whole scene, for a new one.
		public static void Reset () {
			foreach (GameObject go in scene.ToArray ()) kill (go);
			scene.Clear ();
			doomed.Clear ();
			Time.time = 0;
			Input.touches = new Touch[0];
		}

		static List<MonoBehaviour> behaviours () {
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in scene.ToArray ()) {
				foreach (Component c in go.components) {
					if (!go.destroyed && c is MonoBehaviour b && b.enabled) list.Add (b);
				}
			}
			return list;
		}

		static void wake (MonoBehaviour b) {
			if (b.awake || b.destroyed) return;
			b.awake = true;
			b.call ("Awake");
			b.call ("OnEnable");
		}

		internal static void wake (GameObject go) {
			foreach (Component c in go.components.ToArray ()) {
				if (c is MonoBehaviour b && b.enabled) wake (b);
			}
			foreach (Transform child in go.transform.Children.ToArray ()) wake (child.gameObject);
		}

		// Copies an object with its children and their components into the scene.
		internal static GameObject copy (GameObject original, Transform parent) {
			GameObject go = new GameObject ();
			go.name = original.name;
			go.tag = original.tag;
			foreach (Component c in original.components) {
				Component k = c.copy ();
				k.gameObject = go;
				go.components.Add (k);
			}
			go.transform.SetParent (parent);
			scene.Add (go);
			foreach (Transform child in original.transform.Children) copy (child.gameObject, go.transform);
			return go;
		}

		static void kill (GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform.Children.ToArray ()) kill (child.gameObject);
			foreach (Component c in go.components) {
				if (c is MonoBehaviour b && b.awake && b.enabled) b.call ("OnDisable");
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.SetParent (null);
			scene.Remove (go);
		}
	}
}
