// Stand-in for the Unity engine's UI: just what the scripts in src/ and the host in example/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent {
			internal List<Action> listeners = new List<Action> ();

			public void AddListener (Action call) {
				listeners.Add (call);
			}

			public void Invoke () {
				foreach (Action call in listeners.ToArray ()) call ();
			}
		}

		// A copy has listeners of its own.
		internal override Component copy () {
			Button b = (Button)base.copy ();
			b.onClick = new ButtonClickedEvent ();
			b.onClick.listeners.AddRange (onClick.listeners);
			return b;
		}
	}
}
