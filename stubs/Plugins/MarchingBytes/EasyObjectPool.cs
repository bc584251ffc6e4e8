// Small working replacement for MarchingBytes' EasyObjectPool: named pools of copies of a prefab. GetObjectFromPool
// hands out an idle copy (or makes a new one), active; ReturnObjectToPool deactivates it and keeps it, under the pool,
// for the next request. The pools are set up on the component (pools: a name and a prefab each).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MarchingBytes
{
	public class EasyObjectPool : MonoBehaviour
	{
		[Serializable]
		public class Pool
		{
			public string poolName;
			public GameObject prefab;
		}

		public Pool[] pools;

		private Dictionary<string, Stack<GameObject>> idle = new Dictionary<string, Stack<GameObject>>();
		private Dictionary<GameObject, string> handedOut = new Dictionary<GameObject, string>();

		public GameObject GetObjectFromPool(string poolName)
		{
			Pool pool = pools == null ? null : Array.Find(pools, p => p != null && p.poolName == poolName);
			if (pool == null || pool.prefab == null)
			{
				Debug.LogError("Invalid pool name specified: " + poolName);
				return null;
			}
			Stack<GameObject> stack;
			GameObject obj = null;
			if (idle.TryGetValue(poolName, out stack))
			{
				while (stack.Count > 0 && obj == null)
				{
					obj = stack.Pop();
				}
			}
			if (obj == null)
			{
				obj = Instantiate(pool.prefab);
				obj.name = pool.prefab.name;
			}
			handedOut[obj] = poolName;
			obj.SetActive(true);
			return obj;
		}

		public void ReturnObjectToPool(GameObject obj)
		{
			string poolName;
			if (obj == null || !handedOut.TryGetValue(obj, out poolName))
			{
				Debug.LogWarning("No pool is waiting for " + (obj == null ? "null" : obj.name));
				return;
			}
			handedOut.Remove(obj);
			obj.SetActive(false);
			obj.transform.SetParent(transform, false);
			Stack<GameObject> stack;
			if (!idle.TryGetValue(poolName, out stack))
			{
				stack = new Stack<GameObject>();
				idle[poolName] = stack;
			}
			stack.Push(obj);
		}
	}
}
