/*
 * Lazily creates one shared T on first access to Instance. Constructing a second one throws, and
 * Init runs from the base constructor.
 */
using System;
public class Singleton<T> where T:class,new()
{
	protected static T instance;
	public Singleton()
	{
		if (instance != null)
		{
			throw new Exception("This" + typeof(T) + "Singleton Instance is not null !!!");
		}
		else
		{
			Init();
		}
	}
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
	public virtual void Init()
	{
	}
}
