// Stand-in for Unity's engine (UnityEngine): objects, components and the script lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		internal virtual bool Dead { get { return destroyed; } }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return (object)o == null || o.Dead; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object {
			var map = new Dictionary<Object, Object>();
			Clone(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
			// References that led inside the original now lead to the matching part of the clone.
			foreach (Component c in map.Values.OfType<Component>())
				foreach (FieldInfo f in PublicFields(c.GetType()))
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
						f.SetValue(c, copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			// The clone keeps the source's name, where Unity adds (Clone) to it.
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.SetActive(source.activeSelf);
			map[source] = go;
			foreach (Component c in source.components) {
				Component copy = c is Transform && !(c is RectTransform) ? go.transform : go.AddComponent(c.GetType());
				foreach (FieldInfo f in PublicFields(c.GetType()))
					f.SetValue(copy, f.GetValue(c));
				map[c] = copy;
			}
			go.transform.SetParent(parent, false);
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>
		/// Only public writable fields are copied; Unity also copies private ones marked
		/// SerializeField.
		/// </summary>
		static IEnumerable<FieldInfo> PublicFields(Type type) {
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly);
		}

		/// <summary>
		/// Only a GameObject can be passed, as the cast throws for a component, which Unity would
		/// remove from its object.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) {
			Host.doomed.Add(((GameObject)obj, t));
		}

		/// <summary>
		/// Does nothing; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
		}

		/// <summary>
		/// Gives at most one component per object, the first of type T, where Unity returns each
		/// one.
		/// </summary>
		public static T[] FindObjectsOfType<T>() {
			return Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		bool active = true;
		internal List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name = "GameObject") {
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			// A RectTransform takes the place of the plain Transform.
			if (c is Transform t) {
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}

		// Calls the method by name on every script of the object, private ones too.
		internal void Message(string method, params object[] args) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				script.Call(method, args);
		}

		public static GameObject Find(string name) {
			return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) {
			return Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool Dead { get { return destroyed || gameObject.Dead; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName) {
			gameObject.Message(methodName);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		List<IEnumerator> routines = new List<IEnumerator>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Runs to the first yield now, then one step a frame.
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext())
				routines.Add(routine);
		}

		public void StopAllCoroutines() {
			routines.Clear();
		}

		internal void StepCoroutines() {
			foreach (IEnumerator r in routines.ToList())
				if (routines.Contains(r) && !r.MoveNext())
					routines.Remove(r);
		}

		internal void Call(string method, params object[] args) {
			if (!methods.TryGetValue((GetType(), method), out MethodInfo m)) {
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				methods[(GetType(), method)] = m;
			}
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public sealed class WaitForEndOfFrame {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored, so nothing is added with the script, where Unity adds the required
		/// component.
		/// </summary>
		public RequireComponent(Type type) {
		}
	}
}
