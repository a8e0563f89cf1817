// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): position, rotation and scale in a parent/children hierarchy.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position {
			get { return parentT is null ? lp : parentT.ToWorld(lp); }
			set { lp = parentT is null ? value : parentT.ToLocal(value); }
		}
		public Quaternion rotation {
			get { return parentT is null ? lr : parentT.rotation * lr; }
			set { lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		internal Vector3 lossyScale { get { return parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		internal Vector3 ToWorld(Vector3 p) {
			Vector3 w = lr * Vector3.Scale(ls, p) + lp;
			return parentT is null ? w : parentT.ToWorld(w);
		}
		internal Vector3 ToLocal(Vector3 w) {
			if (!(parentT is null)) w = parentT.ToLocal(w);
			Vector3 v = Quaternion.Inverse(lr) * (w - lp);
			return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
		}

		public Transform parent { get { return parentT; } set { SetParent(value); } }

		public void SetParent(Transform parent, bool worldPositionStays = true) {
			if (parent is null || parent.destroyed) parent = null;
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = go.activeInHierarchy;
			if (!(parentT is null)) parentT.children.Remove(this);
			parentT = parent;
			if (!(parent is null)) parent.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
				ls = new Vector3(wsc.x / ps.x, wsc.y / ps.y, wsc.z / ps.z);
			}
			if (!(parent is null) && parent.go.asset) Engine.MakeAsset(go);
			else if (go.activeInHierarchy != wasActive) Engine.RefreshTree(go);
		}

		internal Transform root { get { return parentT is null ? this : parentT.root; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name) {
			Transform cur = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in cur.children)
					if (c.go.name == part) { next = c; break; }
				if (next is null) return null;
				cur = next;
			}
			return cur;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void Rotate(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	// Pivot and anchors stay centred, so anchoredPosition is the local x,y and the offsets follow from it and sizeDelta.
	public sealed class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// offsetMin and offsetMax ignore these fields, whereas Unity measures those offsets from
		/// the anchor corners that anchorMin and anchorMax set.
		/// </summary>
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		public Vector2 anchoredPosition {
			get { return new Vector2(lp.x, lp.y); }
			set { lp = new Vector3(value.x, value.y, lp.z); }
		}
		public Vector2 offsetMin {
			get { return anchoredPosition - sizeDelta / 2; }
			set { Vector2 max = offsetMax; sizeDelta = max - value; anchoredPosition = (value + max) / 2; }
		}
		public Vector2 offsetMax {
			get { return anchoredPosition + sizeDelta / 2; }
			set { Vector2 min = offsetMin; sizeDelta = value - min; anchoredPosition = (min + value) / 2; }
		}

		// takes the place of a GameObject's plain Transform, as AddComponent<RectTransform>() does
		internal RectTransform Replace(Transform old) {
			go = old.go;
			lp = old.lp; lr = old.lr; ls = old.ls;
			parentT = old.parentT;
			if (!(parentT is null)) parentT.children[parentT.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentT = this;
			go.components[go.components.IndexOf(old)] = this;
			go.t = this;
			old.destroyed = true;
			return this;
		}
	}
}
