// Stand-in for the Unity engine (the host): objects, components, the life cycle of behaviours,
// coroutines and the frame loop, as the game's scripts use them. No rendering, no real physics, no
// editor: scenes are built by builders that the host registers by name (Host.RegisterScene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of every engine object; a destroyed object compares equal to null.</summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>A GameObject goes with its children and components; a component alone is removed.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c && !c.destroyed)
			{
				c.Deactivate();
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Host.behaviours.Remove(c as MonoBehaviour);
			}
			else if ((object)obj != null) obj.destroyed = true;
		}

		/// <summary>Copies the object, its components (field values copied, references inside the copy
		/// pointed at the copy) and its children, places the copy and starts it.</summary>
		public static void Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = ((GameObject)original).CloneTree(null, map);
			foreach (var pair in map)
				if (pair.Value is Component c)
					Host.Remap(c, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.name = original.name + "(Clone)";
			if (!Host.building) copy.ActivateTree();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool inScene;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
			inScene = true;
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (Host.building || !inScene) return;
			if (!was && activeInHierarchy) ActivateTree();
			else if (was && !activeInHierarchy) DeactivateTree();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && inScene) Host.behaviours.Add(mb);
			if (!Host.building && inScene && activeInHierarchy) c.Activate();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>What the host sends (triggers, collisions, tween ends, animation events) reaches every
		/// behaviour of an active object that has a method of that name.</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					Host.Call(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (var child in transform.children.ToArray())
				foreach (var g in child.gameObject.Tree())
					yield return g;
		}

		internal void ActivateTree()
		{
			foreach (var g in Tree())
				if (g.activeInHierarchy)
					foreach (var c in g.components.ToArray())
						if (g.activeInHierarchy) c.Activate();
		}

		internal void DeactivateTree()
		{
			foreach (var g in Tree())
				foreach (var c in g.components.ToArray())
					c.Deactivate();
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			if (inScene) DeactivateTree();
			foreach (var g in Tree())
			{
				g.destroyed = true;
				Host.objects.Remove(g);
				foreach (var c in g.components)
				{
					c.destroyed = true;
					Host.behaviours.Remove(c as MonoBehaviour);
				}
			}
			transform.SetParent(null);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(name) { tag = tag, activeSelf_ = activeSelf_ };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localScale = transform.localScale;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.SetParent(parent);
			foreach (var c in components)
			{
				if (c is Transform) continue;
				var cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour mb) Host.behaviours.Add(mb);
				map[c] = cc;
			}
			foreach (var child in transform.children)
				child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; name = value.name; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public bool CompareTag(string tag) { return owner.tag == tag; }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			foreach (var g in owner.Tree())
				if (g.activeInHierarchy)
					foreach (var c in g.components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

		internal virtual void Activate() { }
		internal virtual void Deactivate() { }

		internal virtual Component Copy()
		{
			var c = (Component)MemberwiseClone();
			c.destroyed = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;

		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				if (Host.building || !gameObject.inScene || !gameObject.activeInHierarchy) return;
				if (value) Activate(); else Deactivate();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableCalled, started;

		/// <summary>Awake once in its life, then OnEnable, as soon as it is active in the hierarchy.</summary>
		internal override void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Host.Call(this, "Awake", null);
			}
			if (enabled && !onEnableCalled && gameObject.activeInHierarchy && !destroyed)
			{
				onEnableCalled = true;
				Host.Call(this, "OnEnable", null);
			}
		}

		/// <summary>OnDisable; leaving the hierarchy also stops this behaviour's coroutines.</summary>
		internal override void Deactivate()
		{
			if (onEnableCalled)
			{
				onEnableCalled = false;
				Host.Call(this, "OnDisable", null);
			}
			if (!gameObject.activeInHierarchy || destroyed || !gameObject.inScene)
				Host.coroutines.RemoveAll(r => r.owner == this);
		}

		internal override Component Copy()
		{
			var c = (MonoBehaviour)base.Copy();
			c.awoken = c.onEnableCalled = c.started = false;
			return c;
		}

		/// <summary>Runs the body at once up to its first yield.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Run(routine, null);
		}

		public void StartCoroutine(string methodName)
		{
			Run((IEnumerator)Host.Call(this, methodName, null), methodName);
		}

		void Run(IEnumerator routine, string name)
		{
			var r = new Host.Routine { owner = this, body = routine, name = name };
			Host.coroutines.Add(r);
			Host.Advance(r);
		}

		/// <summary>Stops this behaviour's coroutines started by that name.</summary>
		public void StopCoroutine(string methodName)
		{
			Host.coroutines.RemoveAll(r => r.owner == this && r.name == methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Pending { owner = this, method = methodName, at = Host.time + time });
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	/// <summary>The host's part, not Unity's API: scenes by name, frames stepped, assets kept aside.</summary>
	public static class Host
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double at; public string name; }
		internal class Pending { public MonoBehaviour owner; public string method; public double at; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Routine> coroutines = new List<Routine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static double time;
		internal static bool building;
		internal static string pendingScene;

		public static string sceneName { get; private set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Takes the object and its children out of the scene: a prefab to copy, never updated.</summary>
		public static GameObject Asset(GameObject go)
		{
			foreach (var g in go.Tree())
			{
				g.inScene = false;
				objects.Remove(g);
				foreach (var c in g.components) behaviours.Remove(c as MonoBehaviour);
			}
			return go;
		}

		/// <summary>Empties the scene and the engine's state: PlayerPrefs, time, what was recorded.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToArray()) if (g.transform.parent == null) g.DestroyNow();
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingScene = null;
			time = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			PlayerPrefs.DeleteAll();
			Application.openedURLs.Clear();
			Application.quitCalled = false;
			Input.held.Clear();
			GUILayout.labels.Clear();
			GUILayout.clicked = null;
		}

		/// <summary>Loads a scene now: the old one is destroyed, the builder runs, then every active
		/// behaviour of the new scene gets Awake and OnEnable.</summary>
		public static void Load(string name)
		{
			pendingScene = null;
			foreach (var g in objects.ToArray()) if (g.transform.parent == null) g.DestroyNow();
			coroutines.Clear();
			invokes.Clear();
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			sceneName = name;
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.components.ToArray()) c.Activate();
		}

		/// <summary>One frame of dt seconds: a pending scene load, Start where due, Update, coroutines and
		/// Invoke calls that are due, LateUpdate, OnGUI.</summary>
		public static void Step(float dt)
		{
			if (pendingScene != null) Load(pendingScene);
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			foreach (var b in Live()) if (!b.started) { b.started = true; Call(b, "Start", null); }
			foreach (var b in Live()) if (b.started) Call(b, "Update", null);
			foreach (var r in coroutines.ToArray())
				if (coroutines.Contains(r) && (r.at <= time + 1e-9)) Advance(r);
			foreach (var p in invokes.ToArray())
				if (p.at <= time + 1e-9 && invokes.Remove(p) && !p.owner.destroyed) Call(p.owner, p.method, null);
			foreach (var b in Live()) if (b.started) Call(b, "LateUpdate", null);
			foreach (var b in Live()) if (b.started) Call(b, "OnGUI", null);
		}

		/// <summary>Runs frames of dt seconds for a span of (unscaled) seconds.</summary>
		public static void Run(float seconds, float dt = 0.05f)
		{
			for (float t = 0; t < seconds - 1e-6f; t += dt) Step(dt);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.onEnableCalled && b.enabled && b.gameObject.activeInHierarchy)
					yield return b;
		}

		internal static void Advance(Routine r)
		{
			if (r.owner.destroyed || !r.body.MoveNext())
			{
				coroutines.Remove(r);
				return;
			}
			// WaitForSeconds resumes in scaled time; anything else (null) on the next frame.
			r.at = r.body.Current is WaitForSeconds w ? time + w.seconds : time + 1e-12;
		}

		/// <summary>Calls a method by name, private ones included, if the behaviour has it.</summary>
		internal static object Call(MonoBehaviour target, string name, object arg)
		{
			var type = target.GetType();
			if (!methods.TryGetValue((type, name), out var m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		/// <summary>A copy's fields that pointed inside the original point inside the copy.</summary>
		internal static void Remap(Component c, Dictionary<object, object> map)
		{
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					if (v != null && map.TryGetValue(v, out var to)) f.SetValue(c, to);
				}
		}
	}
}
