/*
 * Shares one T per type, made by its public parameterless constructor.
 */
using UnityEngine;

public class Singleton<T> {


	protected static readonly T ms_instance = System.Activator.CreateInstance<T>();
	public static T instance
	{
		get
		{
			return ms_instance;
		}
	}
}
