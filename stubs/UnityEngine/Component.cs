// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): parts of a GameObject; scripts with invokes and coroutines.
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.t; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		internal bool on = true;

		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b) Engine.Refresh(b);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, live;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.ForEach(i => { if (i.owner == this) i.cancelled = true; }); }
		public void CancelInvoke(string methodName) { Engine.invokes.ForEach(i => { if (i.owner == this && i.name == methodName) i.cancelled = true; }); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null) {
			object routine;
			Engine.Call(this, methodName, value, out routine);
			return Engine.StartCoroutine(this, routine as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.coroutines.ForEach(c => { if (c.owner == this && c.name == methodName) c.done = true; }); }
	}
}
