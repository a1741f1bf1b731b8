// Stand-in for the Unity engine: Instantiate (deep copy of the object tree and of the components' serialized fields).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) return CloneAsset(original);
			GameObject src = go ?? comp._gameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(src, null, map, pairs);
			copy._name = src._name + "(Clone)";

			foreach (KeyValuePair<Component, Component> p in pairs)
				foreach (FieldInfo f in Serialization.Fields(p.Key.GetType(), true))
					f.SetValue(p.Value, Serialization.CopyValue(f.GetValue(p.Key), map, 0));

			if (copy.activeInHierarchy) Engine.ActivationChanged(copy, true);
			if (go != null) return copy;
			Object r;
			return map.TryGetValue(comp, out r) ? r : null;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src._name, false);
			g._activeSelf = src._activeSelf;
			g._isBlank = src._isBlank;
			g._blankDepth = src._blankDepth;
			g._findMakes = src._findMakes;
			g.tag = src.tag;
			g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, g.transform));
			if (parent != null)
			{
				g.transform._parent = parent;
				parent._children.Add(g.transform);
			}
			foreach (Component c in src._components)
			{
				if (c is Transform || c._destroyed) continue;
				Component n;
				try { n = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); continue; }
				n._gameObject = g;
				g._components.Add(n);
				Engine.Track(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform ch in src.transform._children)
				CopyTree(ch._gameObject, g.transform, map, pairs);
			return g;
		}

		static Object CloneAsset(Object original)
		{
			Object r;
			Material m = original as Material;
			if (m != null) r = new Material(m);
			else
			{
				r = (Object)Activator.CreateInstance(original.GetType(), true);
				foreach (FieldInfo f in Serialization.Fields(original.GetType(), true))
					f.SetValue(r, Serialization.CopyValue(f.GetValue(original), new Dictionary<Object, Object>(), 0));
			}
			r._name = original._name + "(Clone)";
			return r;
		}
	}
}
