// Small helpers for the scene builders: what the Unity editor does when one adds a GameObject, a UI widget or a placeholder asset.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build {
	// A GameObject under parent (or at the root), active or not.
	public static GameObject Go(string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (!active) go.SetActive(false);
		return go;
	}

	// A GameObject holding component T.
	public static T Add<T>(string name, GameObject parent = null) where T : Component {
		return Go(name, parent).AddComponent<T>();
	}

	// A UI element: a GameObject with a RectTransform of the given size.
	public static GameObject Ui(string name, GameObject parent, bool active = true, float width = 100, float height = 100) {
		GameObject go = Go(name, parent);
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		if (!active) go.SetActive(false);
		return go;
	}

	// A UI canvas (a root one when parent is null).
	public static GameObject Canvas(string name = "Canvas", GameObject parent = null) {
		GameObject go = Ui(name, parent, true, Screen.width, Screen.height);
		go.AddComponent<Canvas>();
		return go;
	}

	public static Text Text(string name, GameObject parent, string text) {
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, GameObject parent) {
		Image i = Ui(name, parent).AddComponent<Image>();
		i.sprite = Sprite();
		return i;
	}

	// A button (Image + Button) with its label in a child Text named name + "Label" (none when label is null).
	public static Button Button(string name, GameObject parent, string label, UnityAction onClick) {
		Button b = Image(name, parent).gameObject.AddComponent<Button>();
		if (label != null) Text(name + "Label", b.gameObject, label);
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	// A toggle with its label; isOn is set before the handler is hooked, as the inspector holds it.
	public static Toggle Toggle(string name, GameObject parent, string label, bool isOn, UnityAction<bool> onValueChanged) {
		Toggle t = Image(name, parent).gameObject.AddComponent<Toggle>();
		if (label != null) Text(name + "Label", t.gameObject, label);
		t.isOn = isOn;
		if (onValueChanged != null) t.onValueChanged.AddListener(onValueChanged);
		return t;
	}

	// A fixed text of the scene (c's Text or its label) that TranslateText fills from the language file.
	public static T Key<T>(T c, string key) where T : Component {
		Transform label = c.transform.Find(c.name + "Label");
		Text t = (label != null ? label : c.transform).GetComponent<Text>();
		t.text = "";
		t.gameObject.AddComponent<TranslateText>().key = key;
		return c;
	}

	// Blank art and sound; a clip is named as its asset and lasts a second.
	public static Sprite Sprite() { return new Sprite(); }
	public static Texture2D Texture() { return new Texture2D(4, 4); }
	public static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1f }; }

	// An AudioSource on go holding a blank clip of that name.
	public static AudioSource Audio(GameObject go, string clip) {
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = Clip(clip);
		return a;
	}
}
