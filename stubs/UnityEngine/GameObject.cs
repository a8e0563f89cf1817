// Stand-in for the Unity engine (UnityEngine.GameObject): named, tagged, active or not, holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform t;
		internal bool active = true, asset, keep;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			t = new Transform();
			t.go = this;
			this.components.Add(t);
			Engine.objects.Add(this);
			foreach (Type type in components) AddComponent(type);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (t.parentT is null || t.parentT.go.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Engine.RefreshTree(this);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (Get(r.type) is null) AddComponent(r.type);
			if (type == typeof(RectTransform)) return t as RectTransform ?? new RectTransform().Replace(t);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		internal Component Get(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}
		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T x) found.Add(x);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found) {
			if (!activeInHierarchy) return;
			foreach (Component c in components)
				if (c is T x) found.Add(x);
			foreach (Transform child in t.children) child.go.Collect(found);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour b && Engine.Call(b, methodName, null)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Compares only the whole name, so a name containing '/' never matches a path; Unity
		/// treats such a name as a path through parents and children.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.Active())
				if (go.name == name) return go;
			return null;
		}
		/// <summary>
		/// A tag that no object carries gives null in this stub, while Unity throws when the tag is
		/// not defined in its tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in Engine.Active())
				if (go.tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.Active().FindAll(go => go.tag == tag).ToArray();
		}
	}
}
