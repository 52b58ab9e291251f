// Stand-in for Unity's object model (not the engine): objects, the hierarchy with active state,
// components and their messages, Instantiate as Unity copies a prefab, and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static GameObject Instantiate(GameObject original) => Instantiate(original, null, false);
		public static GameObject Instantiate(GameObject original, Transform parent) => Instantiate(original, parent, false);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject clone = Instantiate(original, parent, false);
			clone.transform.position = position;
			return clone;
		}

		/// <summary>
		/// New components of each type, then the serialized fields copied, with references into the
		/// copied hierarchy pointed at the copies; the clone wakes once it is whole.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, null, map);
			foreach (var pair in map.Where(p => p.Key is Component))
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && !field.IsInitOnly)
							field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
					}
				}
			}
			clone.name = original.name + "(Clone)";
			clone.activeSelf = original.activeSelf;
			clone.transform.SetParent(parent);
			return clone;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// The root stays inactive until its fields are copied, so nothing wakes half made.
			var copy = new GameObject(source.name) { activeSelf = parent != null && source.activeSelf };
			copy.transform.SetParent(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components.Skip(1))
				map[component] = copy.AddComponent(component.GetType());
			foreach (Transform child in source.transform)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is UnityEventBase e)
			{
				var events = (UnityEventBase)Activator.CreateInstance(e.GetType());
				foreach (Delegate call in e.calls)
					events.calls.Add(call.Target is Object t && map.TryGetValue(t, out Object copy) ? Delegate.CreateDelegate(call.GetType(), copy, call.Method) : call);
				return events;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list)
			{
				var copy = (IList)Activator.CreateInstance(list.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Takes the subtree with it at once; its Invokes, coroutines and Starts stop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				MarkDestroyed(g);
				g.transform.SetParent(null);
			}
			o.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			GameObject.all.Remove(g);
			g.components.ForEach(c => c.destroyed = true);
			foreach (Transform child in g.transform) MarkDestroyed(child.gameObject);
		}

		public static void DontDestroyOnLoad(Object o) {}

		public static T FindObjectOfType<T>() where T : Object =>
			GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			AddComponent<RectTransform>();
			all.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			EngineLoop.Wake(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>()
		{
			var found = components.OfType<T>().ToList();
			foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			EngineLoop.Wake(this);
			return component;
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on every component of this object.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray()) EngineLoop.Message(component, methodName);
		}
	}

	public class Component : Object
	{
		internal bool awake;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((EngineLoop.time + time, this, methodName));

		public void StartCoroutine(IEnumerator routine)
		{
			if (EngineLoop.Step(routine)) EngineLoop.coroutines.Add((this, routine));
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 position;
		public int childCount => children.Count;

		public void SetParent(Transform newParent)
		{
			Transform old = parent;
			old?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			if (old != null) old.gameObject.SendMessage("OnTransformChildrenChanged");
			if (newParent != null) newParent.gameObject.SendMessage("OnTransformChildrenChanged");
			EngineLoop.Wake(gameObject);
		}

		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

		public void SetSiblingIndex(int index)
		{
			parent.children.Remove(this);
			parent.children.Insert(Math.Min(index, parent.children.Count), this);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin, offsetMax, anchorMin, anchorMax, anchoredPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}
}
