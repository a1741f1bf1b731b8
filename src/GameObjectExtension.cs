/*
 * Extension that returns the object's component of type T, adding one only when none exists.
 */
using UnityEngine;

public static class GameObjectExtension
{
	public static T GetOrAddComponent<T> (this GameObject obj) where T: Component
	{
		T component = obj.GetComponent<T> ();
		if (component == null)
			component = obj.AddComponent<T> ();
		return component;
	}
}
