// Stand-in for the Unity engine: GameObject (components, activation, tags, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _activeSelf = true;
		[NonSerialized] internal bool _isAsset;     // a prefab asset: not in the scene, no life cycle
		[NonSerialized] internal bool _isBlank;     // a placeholder: missing components and children are made on demand
		[NonSerialized] internal int _blankDepth;   // filling depth of a blank object's own components
		[NonSerialized] internal bool _findMakes;   // part of a placeholder prefab: Transform.Find makes the children it lacks
		[NonSerialized] internal bool _inScene;     // registered in the engine's object list
		[NonSerialized] internal bool _keepOnLoad;
		[NonSerialized] private Transform _transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			_name = name;
			_isAsset = asset;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (!asset) Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }

		public bool activeSelf { get { return _activeSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public bool activeInHierarchy
		{
			get
			{
				if (_destroyed || _isAsset) return false;
				for (Transform t = _transform; t != null; t = t._parent)
					if (!t._gameObject._activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value || _destroyed) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.ActivationChanged(this, now);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, false, 0); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Component c = GetComponentNoAdd(type);
			// On a placeholder object a missing component is created and filled on demand, while
			// Unity's GetComponent gives null.
			if (c == null && _isBlank && Filler.CanAdd(type)) c = Engine.AddComponent(this, type, true, _blankDepth);
			return c;
		}

		internal Component GetComponentNoAdd(Type type)
		{
			foreach (Component c in _components)
				if (c != null && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() { return Engine.ToArray<T>(GetComponents(typeof(T))); }

		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in _components)
				if (c != null && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !_isAsset) return null;
			foreach (Component c in _components)
				if (c != null && type.IsInstanceOfType(c)) return c;
			foreach (Transform ch in _transform._children)
			{
				if (!includeInactive && !ch._gameObject._activeSelf) continue;
				Component r = ch._gameObject.GetComponentInChildren(type, includeInactive);
				if (r != null) return r;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return Engine.ToArray<T>(GetComponentsInChildren(typeof(T), false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.ToArray<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(type, includeInactive, r);
			return r.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> r)
		{
			if (!includeInactive && !_activeSelf) return;
			foreach (Component c in _components)
				if (c != null && type.IsInstanceOfType(c)) r.Add(c);
			foreach (Transform ch in _transform._children.ToArray())
				ch._gameObject.CollectInChildren(type, includeInactive, r);
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component GetComponentInParent(Type type)
		{
			// Inactive objects are searched too, while Unity's GetComponentInParent by default
			// returns only components on active objects.
			for (Transform t = _transform; t != null; t = t._parent)
			{
				foreach (Component c in t._gameObject._components)
					if (c != null && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// ---- messages ----
		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		// ---- static find ----
		public static GameObject Find(string name) { return Engine.FindGameObject(name); }

		/// <summary>
		/// Any tag string is accepted here, so an undefined tag just finds nothing and gives null,
		/// while Unity throws for a tag that is not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.SceneObjects())
				if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}

	}
}
