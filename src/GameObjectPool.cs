/*
 * Recycles instances of one prefab. Spawn reuses a deactivated object from the available stack
 * when a live one is left, and otherwise instantiates a new one and records it in all. Unspawn
 * deactivates an object and pushes it back. Because all holds every instance Spawn created, the
 * active count is all minus available. Destroyed entries are dropped lazily: Spawn drops them from
 * the top of the stack and UnspawnAll drops them from the list. The optional delegate receives the
 * object on every spawn, whether the object is new or reused.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameObjectPool {
	private GameObject prefab;
	/// <summary>
	/// Deactivated instances waiting for reuse; the most recently unspawned one is handed out
	/// first.
	/// </summary>
	private Stack available;
	private ArrayList all;
	/// <summary>
	/// Called through DynamicInvoke with the GameObject as its only argument, so its signature must
	/// take a single GameObject.
	/// </summary>
	private Delegate initializationFunction;
	
	/// <summary>
	/// A capacity of zero or less leaves both collections at their default sizes; the value only
	/// presizes them and never caps the pool.
	/// </summary>
	public GameObjectPool(GameObject prefab, int initialCapacity, Delegate initializationFunction = null, bool setActiveRecursively = false)
	{
		
		this.prefab = prefab;
		
		if(initialCapacity > 0)
		{
			available = new Stack(initialCapacity);
			all = new ArrayList(initialCapacity);
		}
		else
		{
			available = new Stack();
			all = new ArrayList();
		}
		
		this.initializationFunction = initializationFunction;
	}
	
	public virtual GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		
		GameObject obj = null;
		
		// Entries destroyed while waiting for reuse are dropped first.
		while(available.Count > 0 && !(available.Peek() as GameObject)) all.Remove(available.Pop());
		
		// A new instance is made only when no live object is left to reuse; it goes into all but
		// not into available, so it counts as active at once.
		if(available.Count == 0)
		{
			obj = (GameObject) UnityEngine.Object.Instantiate(prefab, position, rotation);
			Transform trans = obj.transform;
			
			trans.position = position;
			trans.rotation = rotation;
			
			if(initializationFunction != null)
			{
				initializationFunction.DynamicInvoke(new object[] { obj } );
			}
			
			all.Add(obj);
		}
		else
		{

            obj = available.Pop() as GameObject;
			
			Transform trans = obj.transform;
			
			trans.position = position;
			trans.rotation = rotation;
			
			// Reused objects are reactivated before the delegate runs, so the delegate sees an
			// active object just as it does for a new one.
			SetActive(obj, true);
			
			if(initializationFunction != null)
			{
				initializationFunction.DynamicInvoke(new object[] { obj } );
			}
			
		}
		
		return obj;
	}
	
	public virtual bool Unspawn(GameObject obj)
	{
		// Blocks a double unspawn: pushing the same object twice would let two later Spawn calls
		// hand it out at the same time. Returns false when the object is already waiting, and
		// Contains scans the whole stack.
		if(!available.Contains(obj))
		{
			available.Push(obj);
			
			SetActive(obj, false);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Every object is spawned before any is unspawned, because unspawning inside the first loop
	/// would let the next Spawn reuse that object instead of creating a new one, leaving only one
	/// instance.
	/// </summary>
	public virtual void PrePopulate(int count)
	{
		GameObject[] objs = new GameObject[count];
	
		for(int i = 0; i < count; i++)
		{
			objs[i] = Spawn(Vector3.zero, Quaternion.identity);

            SetActive(objs[i], false);
        }

        for (int i = 0; i < count; i++)
		{
            Unspawn(objs[i]);
        }
	}
	
	public virtual void UnspawnAll()
	{
		GameObject currentObj = null;
		
		// After RemoveAt, i is stepped back so the element that shifted into slot i is not
		// skipped.
		for(int i = 0; i < all.Count; i++)
		{
			
            currentObj = all[i] as GameObject;
			
			if(!currentObj)
			{
				all.RemoveAt(i);
				i--;
			}
			else if(currentObj.activeSelf)
			{
				Unspawn(currentObj);
			}
		}
	}
	
	public virtual void Clear()
	{
		// UnspawnAll runs first so live instances end up deactivated before the pool forgets them;
		// the objects themselves are not destroyed.
		UnspawnAll();
		available.Clear();
		all.Clear();
	}
	
	public virtual int GetActiveCount()
	{
		// Example: 10 instances created with 3 waiting gives 7 active. Destroyed objects still in
		// all are counted until a prune removes them.
		return all.Count - available.Count;
	}
	
	public virtual int GetAvailableCount()
	{
		return available.Count;
	}
	
	public virtual GameObject GetPrefab()
	{
		return prefab;
	}
	
	public virtual void ForEach(Delegate func, bool activeOnly)
	{
		GameObject currentObj = null;
		
		for(int i = 0; i < all.Count; i++)
		{
            currentObj = all[i] as GameObject;
			
			// Destroyed entries are skipped here but left in the list.
			if(currentObj && (!activeOnly || currentObj.activeSelf))
			{
				func.DynamicInvoke(new object[] { currentObj } );
			}
			
		}
	}
	
	private void SetActive(GameObject obj, bool val)
	{
		obj.SetActive(val);
	}
	
    public virtual GameObject[] GetActive()
	{
		List<GameObject> result = new List<GameObject>();
        GameObject currentObj = null;

        for (int i = 0; i < all.Count; i++)
		{
			
            currentObj = all[i] as GameObject;
			
			if (currentObj && currentObj.activeSelf)
			{
				result.Add(currentObj);
			}
		}
		
		return result.ToArray();
	}
}
