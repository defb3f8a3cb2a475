/*
 * Reuses instances of a prefab component. Create hands out a pooled instance or instantiates a new
 * one, and Release deactivates an instance and parks it under the parent. Dispose destroys every
 * instance the pool made. Setup must run before Create.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T> where T : Component
{

	#region Private variables
	private T m_Prefab;
	private Transform m_Parent;
	private List<T> m_PooledObjects = new List<T>();
	private List<T> m_CreatedObjects = new List<T>();
	#endregion

	#region Public variables
	public bool initialized { get; private set; }
	#endregion

	#region Public methods
	public void Setup(T _prefab, Transform _parent = null)
	{
		if (initialized)
		{
			return;
		}
		m_Prefab = _prefab;
		m_Parent = _parent;
		initialized = true;
	}

	public virtual T Create()
	{
		T result = null;
		if (m_PooledObjects.Count > 0)
		{
			// The oldest released object comes back first, so reuse is first in, first out.
			result = m_PooledObjects[0];
			m_PooledObjects.RemoveAt(0);
		}
		else
		{
			result = Object.Instantiate(m_Prefab);
			m_CreatedObjects.Add(result);
		}
		// Detaches the object from the pool parent and reactivates it, undoing what Release did.
		result.transform.SetParent(null, true);
		result.gameObject.SetActive(true);
		return result;
	}

	public virtual void Release(T _pooledObject)
	{
		if (_pooledObject == null)
		{
			return;
		}
		_pooledObject.transform.SetParent(m_Parent, true);
		_pooledObject.gameObject.SetActive(false);
		m_PooledObjects.Add(_pooledObject);
	}

	public void Dispose()
	{
		foreach (var item in m_CreatedObjects)
		{
			// Iterates m_CreatedObjects, so objects still handed out are destroyed too.
			Object.Destroy(item.gameObject);
		}
		m_PooledObjects.Clear();
		m_CreatedObjects.Clear();
	}
	#endregion
}
