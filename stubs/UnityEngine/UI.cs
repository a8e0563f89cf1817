// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, Canvas): state-holding widgets and events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine {
	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic {
		public Sprite sprite;
		float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public struct ColorBlock {
		public float colorMultiplier;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
		public ColorBlock colors = new ColorBlock { colorMultiplier = 1 };
		Image targetImage;
		public Image image { get { return targetImage ?? GetComponent<Image>(); } set { targetImage = value; } }
		/// <summary>
		/// Select does nothing in this stub, while Unity gives this selectable the focus.
		/// </summary>
		public void Select() { }
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		/// <summary>
		/// In this stub onClick fires only when code calls Invoke, because no pointer input is
		/// handled; Unity also fires it when the button is clicked.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable {
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable {
		public Text textComponent;
		string value = "";
		public string text {
			get { return value; }
			set { this.value = value; if (textComponent != null) textComponent.text = value; }
		}
	}
}
