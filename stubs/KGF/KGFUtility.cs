// Stand-in for the KGF (Kolmich Game Framework) utilities: the list helpers the game calls.
using System.Collections.Generic;

public static class KGFUtility
{
	// A new list holding the items in their order.
	public static List<T> ToDynList<T>(this IEnumerable<T> theEnumerable)
	{
		return theEnumerable == null ? new List<T>() : new List<T>(theEnumerable);
	}

	public static bool ContainsItem<T>(IEnumerable<T> theList, T theItem)
	{
		if (theList == null) return false;
		EqualityComparer<T> eq = EqualityComparer<T>.Default;
		foreach (T item in theList)
		{
			if (eq.Equals(item, theItem)) return true;
		}
		return false;
	}
}
