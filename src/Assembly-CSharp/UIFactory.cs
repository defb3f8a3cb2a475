/*
 * Instantiates window prefabs loaded by ID_Window through ResourcesLoader. It can also subscribe a
 * callback to the window's OnCompleteWork event.
 */
using System;
using UnityEngine;
public static class UIFactory
{
	public static T1 MakeWindow<T1>(ID_Window windowType) where T1 : UIWindow
	{
		GameObject gameObject = MakeWindow(windowType);
		UIWindow component = gameObject.GetComponent<UIWindow>();
		// The `as` cast yields null when the window's UIWindow component is not of type T1.
		return (component as T1);
	}

	public static T1 MakeWindow<T1>(ID_Window windowType, Action callBack) where T1 : UIWindow
	{
		T1 result = MakeWindow<T1>(windowType);
		result.OnCompleteWork += callBack;
		return result;
	}

	public static GameObject MakeWindow(ID_Window windowType)
	{
		GameObject uiPrefabByType = ResourcesLoader.instance.LoadUIPrefabByType(windowType);
		return UnityEngine.Object.Instantiate(uiPrefabByType);
	}

	public static GameObject MakeWindow(ID_Window windowType, Action callBack)
	{
		GameObject gameObject = MakeWindow(windowType);
		UIWindow component = gameObject.GetComponent<UIWindow>();
		component.OnCompleteWork += callBack;
		return gameObject;
	}
}
