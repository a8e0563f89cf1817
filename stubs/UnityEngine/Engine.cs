// Stand-in for the Unity engine (UnityEngine): the runtime behind the engine types: lifecycle messages, frames, invokes, coroutines, triggers, scenes, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal sealed class Invocation {
		public MonoBehaviour owner;
		public string name;
		public float time, rate;
		public bool cancelled;
	}

	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<Exception> exceptions = new List<Exception>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static string loadedLevelName = "";
		internal static bool building, quit;
		static int frame;

		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		/// <summary>
		/// Serializer nesting stops after 7 levels here, while Unity's stops after 10.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Assembly Stubs = typeof(Object).Assembly;

		internal static List<GameObject> Active() { return objects.FindAll(go => !go.asset && !go.destroyed && go.activeInHierarchy); }

		internal static List<Collider> LiveColliders() {
			return colliders.FindAll(c => c.enabled && !c.dying && !c.go.dying && !c.go.asset && c.go.activeInHierarchy);
		}

		// ---- messages: found by name on the script's class and its bases, private ones too

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Method(Type type, string name) {
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type k = type; m == null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo mi in k.GetMethods(Fields))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) { m = mi; break; }
			return methods[(type, name)] = m;
		}

		internal static bool Call(MonoBehaviour b, string name, object arg) { object r; return Call(b, name, arg, out r); }
		internal static bool Call(MonoBehaviour b, string name, object arg, out object result) {
			result = null;
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			try { result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			catch (ArgumentException e) { Fail(e); }
			return true;
		}

		static void Fail(Exception e) {
			exceptions.Add(e);
			Debug.LogError(e);
		}

		// ---- lifecycle

		static bool Alive(MonoBehaviour b) { return !b.destroyed && !b.dying && !b.go.dying && !b.go.asset && !building; }

		static void Wake(MonoBehaviour b) {
			if (b.awoken || !Alive(b) || !b.go.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake", null);
		}

		// brings a script's state in line with its object's: Awake once active, OnEnable/OnDisable as it goes live or not
		internal static void Refresh(MonoBehaviour b) {
			if (!Alive(b)) return;
			if (!b.go.activeInHierarchy) StopCoroutines(b);
			Wake(b);
			bool want = Alive(b) && b.awoken && b.on && b.go.activeInHierarchy;
			if (want == b.live) return;
			b.live = want;
			Call(b, want ? "OnEnable" : "OnDisable", null);
		}

		internal static void RefreshTree(GameObject go) {
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b) Refresh(b);
			foreach (Transform child in go.t.children.ToArray()) RefreshTree(child.go);
		}

		internal static void MakeAsset(GameObject go) {
			go.asset = true;
			foreach (Component c in go.components)
				if (c is MonoBehaviour b) { b.live = false; StopCoroutines(b); }
			foreach (Transform child in go.t.children) MakeAsset(child.go);
		}

		internal static void Added(Component c) {
			if (c is Collider col) colliders.Add(col);
			MonoBehaviour b = c as MonoBehaviour;
			if (b is null) return;
			behaviours.Add(b);
			Fill(b, b.GetType(), 0);
			Refresh(b);
		}

		internal static void DestroyNow(Object o) {
			if (o.destroyed || o.dying) return;
			GameObject go = o as GameObject;
			if (!(go is null)) {
				go.dying = true;
				foreach (Component c in go.components.ToArray()) Remove(c);
				foreach (Transform child in go.t.children.ToArray()) DestroyNow(child.go);
				if (!(go.t.parentT is null)) go.t.parentT.children.Remove(go.t);
				go.destroyed = true;
				objects.Remove(go);
			} else if (o is Component c) {
				// A Transform is silently left alone here; Unity also refuses to destroy one but
				// logs an error.
				if (c is Transform) return;
				Remove(c);
				c.go.components.Remove(c);
			} else o.destroyed = true;
		}

		static void Remove(Component c) {
			c.dying = true;
			if (c is MonoBehaviour b) {
				if (b.live) { b.live = false; Call(b, "OnDisable", null); }
				if (b.awoken) Call(b, "OnDestroy", null);
				StopCoroutines(b);
				invokes.ForEach(i => { if (i.owner == b) i.cancelled = true; });
				behaviours.Remove(b);
			}
			if (c is Collider col) colliders.Remove(col);
			c.destroyed = true;
		}

		// ---- frames

		internal static void Frame(float dt) {
			frame++;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.keysDown.UnionWith(Input.pressed);
			Input.pressed.Clear();
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.live || b.started) continue;
				b.started = true;
				object r;
				Call(b, "Start", null, out r);
				if (r is IEnumerator e) StartCoroutine(b, e, null);
			}
			Each("Update");
			Resume(false);
			RunInvokes();
			// FixedUpdate runs at most once per frame here, after Update, and only while time
			// moves; Unity runs it before Update, zero or more times per frame at its fixed
			// timestep.
			if (Time.deltaTime > 0) {
				Each("FixedUpdate");
				Resume(true);
				Triggers();
			}
			Each("LateUpdate");
			List<KeyValuePair<Object, float>> due = destroys.FindAll(d => d.Value <= Time.time);
			destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
			KeyValuePair<string, AsyncOperation>[] pending = loads.ToArray();
			loads.Clear();
			foreach (KeyValuePair<string, AsyncOperation> l in pending) {
				LoadLevel(l.Key);
				l.Value.progress = 1f;
				l.Value.isDone = true;
			}
			Input.keysDown.Clear();
		}

		static void Each(string message) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && b.started) Call(b, message, null);
		}

		// ---- invokes, on game time

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate) {
			if (Method(b.GetType(), name) == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called."); return; }
			invokes.Add(new Invocation { owner = b, name = name, time = Time.time + time, rate = rate });
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (i.cancelled || i.time > Time.time) continue;
				if (i.rate > 0) i.time += i.rate;
				else i.cancelled = true;
				Call(i.owner, i.name, null);
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name) {
			if (routine == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			if (!b.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine { owner = b, name = name };
			c.stack.Push(routine);
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		// runs a coroutine to its next wait; a yielded IEnumerator runs nested at once
		static void Step(Coroutine c) {
			while (!c.done) {
				if (c.stack.Count == 0) { c.done = true; break; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Fail(e); c.done = true; break; }
				if (c.done) break;
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				c.frame = frame;
				WaitForSeconds w = y as WaitForSeconds;
				c.until = w == null ? 0f : Time.time + w.seconds;
				break;
			}
		}

		static void Resume(bool fixedStep) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				object w = c.wait;
				bool ready = w is WaitForFixedUpdate ? fixedStep
					: !fixedStep && c.frame < frame && (w is WaitForSeconds ? Time.time >= c.until : w is Coroutine inner ? inner.done : w is AsyncOperation op ? op.isDone : true);
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void StopCoroutines(MonoBehaviour b) {
			foreach (Coroutine c in coroutines)
				if (c.owner == b) c.done = true;
		}

		// ---- triggers: enabled colliders of active objects, at least one a trigger, not in one another's hierarchy

		static void Triggers() {
			List<Collider> live = LiveColliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++) {
					Collider a = live[i], b = live[j];
					// No Rigidbody is needed here; in Unity a pair of colliders with no Rigidbody
					// on either never gets trigger messages.
					if ((a.isTrigger || b.isTrigger) && !Above(a.transform, b.transform) && !Above(b.transform, a.transform) && Overlap(a, b))
						now.Add((a, b));
				}
			HashSet<(Collider, Collider)> old = touching;
			touching = now;
			foreach ((Collider a, Collider b) in old)
				if (!now.Contains((a, b)) && live.Contains(a) && live.Contains(b)) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
			foreach ((Collider a, Collider b) in now)
				if (!old.Contains((a, b))) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
		}

		static bool Above(Transform a, Transform b) {
			for (Transform t = b; !(t is null); t = t.parentT)
				if (ReferenceEquals(t, a)) return true;
			return false;
		}

		/// <summary>
		/// Compares axis-aligned boxes only, whereas Unity's physics tests each collider's real
		/// shape, so two spheres meeting only at their bounding corners overlap here.
		/// </summary>
		static bool Overlap(Collider a, Collider b) {
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// sent to the scripts of the collider's object, disabled ones too, as Unity does
		static void Send(Collider to, string message, Collider other) {
			foreach (Component c in to.go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && !b.dying) Call(b, message, other);
		}

		// ---- scenes

		internal static void LoadLevel(string name) {
			Action build;
			if (name == null || !scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.asset && !go.destroyed && go.t.parentT is null && !go.keep) DestroyNow(go);
			loadedLevelName = name;
			building = true;
			try { build(); } finally { building = false; }
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all) Wake(b);
			foreach (MonoBehaviour b in all) Refresh(b);
			int level = sceneOrder.IndexOf(name);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Alive(b) && b.go.activeInHierarchy) Call(b, "OnLevelWasLoaded", level);
		}

		internal static void Reset() {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.t.parentT is null) DestroyNow(go);
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			foreach (Object a in assets.Values) a.destroyed = true;
			objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); invokes.Clear();
			destroys.Clear(); loads.Clear(); assets.Clear(); touching.Clear(); exceptions.Clear();
			loadedLevelName = "";
			building = quit = false;
			frame = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Input.down = false;
			Input.pointer = Input.accel = Vector3.zero;
			Input.pressed.Clear();
			Input.keysDown.Clear();
			PlayerPrefs.ResetCache();
		}

		// ---- Instantiate: the whole hierarchy with its components' fields; references inside it point at the copies

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation) {
			GameObject src = original as GameObject ?? ((Component)original).go;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject root = CloneTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			root.t.lp = place ? position : src.t.position;
			root.t.lr = place ? rotation : src.t.rotation;
			foreach ((Component s, Component d) in pairs) Copy(s, d, map);
			foreach ((Component s, Component d) in pairs) {
				if (d is Collider col) colliders.Add(col);
				if (d is MonoBehaviour b) behaviours.Add(b);
			}
			foreach ((Component s, Component d) in pairs)
				if (d is MonoBehaviour b) Refresh(b);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs) {
			GameObject d = new GameObject(s.name);
			d.tag = s.tag;
			d.active = s.active;
			if (s.t is RectTransform) new RectTransform().Replace(d.t);
			d.t.lp = s.t.lp; d.t.lr = s.t.lr; d.t.ls = s.t.ls;
			if (!(parent is null)) { d.t.parentT = parent; parent.children.Add(d.t); }
			map[s] = d;
			map[s.t] = d.t;
			pairs.Add((s.t, d.t));
			foreach (Component c in s.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d;
				d.components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in s.t.children) CloneTree(child.go, d.t, map, pairs);
			return d;
		}

		// the engine's own components are copied whole; scripts by Unity's serializer rules
		static void Copy(Component s, Component d, Dictionary<object, object> map) {
			for (Type k = s.GetType(); k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(Transform); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields)) {
					if (k.Assembly == Stubs) f.SetValue(d, Deep(f.GetValue(s), map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
					else if (Serialized(f)) f.SetValue(d, Ser(f.GetValue(s), f.FieldType, map, 0));
				}
			if (s is Behaviour b) ((Behaviour)d).on = b.on;
		}

		static object Deep(object v, Dictionary<object, object> map, Dictionary<object, object> seen) {
			if (v == null) return null;
			object r;
			if (v is Object) return map.TryGetValue(v, out r) ? r : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (seen.TryGetValue(v, out r)) return r;
			if (v is Delegate del) {
				Delegate n = null;
				foreach (Delegate part in del.GetInvocationList())
					n = Delegate.Combine(n, part.Target is Object && map.TryGetValue(part.Target, out r) ? Delegate.CreateDelegate(t, r, part.Method) : part);
				return seen[v] = n;
			}
			if (v is Array a) {
				Array n = (Array)a.Clone();
				seen[v] = n;
				if (!t.GetElementType().IsPrimitive)
					for (int i = 0; i < n.Length; i++) n.SetValue(Deep(a.GetValue(i), map, seen), i);
				return n;
			}
			if (t.Assembly == typeof(object).Assembly && !(t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>))))
				return v;
			object o = RuntimeHelpers.GetUninitializedObject(t);
			seen[v] = o;
			for (Type k = t; k != null; k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields)) f.SetValue(o, Deep(f.GetValue(v), map, seen));
			return o;
		}

		// ---- Unity's serializer: public fields of serializable types; it never leaves lists, arrays or [Serializable] class values null

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool Serialized(FieldInfo f) {
			// Only public fields count here, so a private field marked SerializeField is neither
			// filled nor copied by Instantiate, unlike Unity.
			if (!f.IsPublic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			Type t = f.FieldType;
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			return Element(IsList(t) ? t.GetGenericArguments()[0] : t);
		}

		static bool Element(Type t) {
			if (t.IsArray || IsList(t)) return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.ContainsGenericParameters) return false;
			if (t.Assembly == Stubs) return true;
			return !t.IsGenericType && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object New(Type t) {
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static object NewDefault(Type t, int depth) {
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || depth >= MaxDepth || !Element(t)) return null;
			object o = New(t);
			if (t.Assembly != Stubs) Fill(o, t, depth + 1);
			return o;
		}

		// what the serializer gives a new script: null lists, arrays and serializable class values become empty ones
		static void Fill(object o, Type type, int depth) {
			for (Type k = type; k != null && k != typeof(object) && k.Assembly != Stubs; k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields)) {
					if (!Serialized(f)) continue;
					object v = f.GetValue(o);
					Type t = f.FieldType;
					if (v == null) f.SetValue(o, NewDefault(t, depth));
					else if (depth < MaxDepth && t.IsClass && !t.IsArray && !IsList(t) && !(v is string) && !(v is Object) && v.GetType().Assembly != Stubs)
						Fill(v, v.GetType(), depth + 1);
				}
		}

		static object Ser(object v, Type t, Dictionary<object, object> map, int depth) {
			object r;
			if (v is Object) return map.TryGetValue(v, out r) ? r : v;
			if (v == null) return NewDefault(t, depth);
			if (t.IsArray) {
				Type e = t.GetElementType();
				Array a = (Array)v, n = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Ser(a.GetValue(i), e, map, depth + 1), i);
				return n;
			}
			if (IsList(t)) {
				Type e = t.GetGenericArguments()[0];
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(Ser(x, e, map, depth + 1));
				return n;
			}
			if (t.IsValueType || v is string) return v;
			if (t.Assembly == Stubs) return Deep(v, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			if (depth >= MaxDepth) return null;
			object o = New(v.GetType());
			for (Type k = v.GetType(); k != null && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields))
					if (Serialized(f)) f.SetValue(o, Ser(f.GetValue(v), f.FieldType, map, depth + 1));
			return o;
		}
	}
}
