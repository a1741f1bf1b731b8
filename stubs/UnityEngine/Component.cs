// Stand-in for the Unity engine: Component and Behaviour (the component side of the object tree).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;
		[NonSerialized] internal bool _awoken;

		// first activation of an engine component (play on awake)
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject != null ? _gameObject.transform : null; } }

		public override string name
		{
			get { return _gameObject != null ? _gameObject.name : _name; }
			set { if (_gameObject != null) _gameObject.name = value; else _name = value; }
		}

		public string tag
		{
			get { return _gameObject.tag; }
			// Any string is taken as a tag here, while Unity rejects a tag that is not defined in
			// the project.
			set { _gameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return _gameObject.tag == tag; }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool _enabled = true;
		[NonSerialized] internal bool _onEnableDone;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
	}
}
