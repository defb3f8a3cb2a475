/*
 * Serializable records that pair a Resources path with an ID or an upgrade level. LoadedPrefab
 * loads the prefab on the first GetObject call and caches it, and the subclasses add their type or
 * upgrade field.
 */
using System;
using UnityEngine;

[Serializable]
public class ZombieLoadData : LoadedPrefab
{

	#region Public variables
	public ID_Zombie type;
	#endregion
}

[Serializable]
public class LoadedPrefab
{
	#region Private variables
	GameObject m_LoadedObject;
	[SerializeField] string path = string.Empty;
	#endregion

	#region Public methods
	public GameObject GetObject()
	{
		if (m_LoadedObject == null)
		{
			m_LoadedObject = Resources.Load<GameObject>(path);
		}
		// A failed load leaves the cache null, so each later call retries the load and logs the
		// error again.
		if (m_LoadedObject == null)
		{
			Debug.LogError("Object not found at path: " + path);
		}
		return m_LoadedObject;
	}

	public void ClearLoadedObject()
	{
		// Clearing the cache makes the next GetObject call load from Resources again.
		m_LoadedObject = null;
	}
	#endregion
}

[Serializable]
public class UILoadData : LoadedPrefab
{

	#region Public variables
	public ID_Window type;
	#endregion
}

[Serializable]
public class UpgradedObject : LoadedPrefab
{
	#region Public variables
	public int upgrade;
	#endregion
}

[Serializable]
public class WeaponLoadData : LoadedPrefab
{

	#region Public variables
	public ID_Weapon type;
	#endregion
}
