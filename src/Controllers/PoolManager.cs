/*
 * Keeps per-name queues of GameObjects for reuse. Awake builds a queue for each configured prefab
 * and preloads instances. GetObject hands out a queued instance or makes a new one, and
 * CacheObject puts an instance back in its queue or destroys it when the queue is full. Cached
 * objects sit under an inactive container, which hides them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour {
	public GameObject CacheContainer;
	public CacheDataInfo[] CacheDataInfoArr;

	[Serializable]
	public class CacheDataInfo {
		public string Name;
		public GameObject Prefab;
		public int PreloadCount;
		public int MaxCache;
	}
	
	private class CacheData {
		private Queue<GameObject> _container;
		public Queue<GameObject> Container { get { if (_container == null) { _container = new Queue<GameObject>(); } return _container; } }

		public CacheDataInfo CacheDataInfo;

		public bool IsMeetMaxCount() {
			// A missing CacheDataInfo counts as full, so objects for such an entry are destroyed
			// instead of queued.
			return CacheDataInfo == null || CacheDataInfo.MaxCache <= Container.Count;
		}
	}

	private Dictionary<string, CacheData> _cacheDictionary;
	private Dictionary<string, CacheData> CacheDictionary { get { if (_cacheDictionary == null) { _cacheDictionary = new Dictionary<string, CacheData>(); } return _cacheDictionary; } }

	// Use this for initialization
	void Awake() {
		if (CacheContainer == null) {
			CacheContainer = new GameObject();
			CacheContainer.name = "CacheContainer";
			CacheContainer.transform.SetParent(transform);
			// The container is inactive, so every cached child is hidden without changing its own
			// active flag.
			CacheContainer.SetActive(false);
			CacheContainer.transform.localPosition = Vector3.zero;
			CacheContainer.transform.localRotation = Quaternion.identity;
			CacheContainer.transform.localScale = Vector3.one;
		}

		foreach (var item in CacheDataInfoArr) {
			if (item.Prefab != null) {
				var cacheData = new CacheData();
				cacheData.CacheDataInfo = item;
				// A later entry with the same Name replaces the earlier one in the dictionary.
				CacheDictionary[item.Name] = cacheData;
				// Raises MaxCache to PreloadCount so preloaded objects are not destroyed. For
				// example, PreloadCount 5 with MaxCache 3 becomes MaxCache 5, and all five are
				// queued.
				if (item.MaxCache < item.PreloadCount) {
					item.MaxCache = item.PreloadCount;
				}
				for (var i = 0; i < item.PreloadCount; i++) {
					var obj = BornObjectByPrefab(item.Prefab);
					CacheObject(item.Name, obj);
				}
			}
		}
	}

	private GameObject BornObjectByPrefab(GameObject prefab) {
		var obj = Instantiate(prefab, Vector3.zero, Quaternion.identity);
		obj.transform.localScale = Vector3.one;
		return obj;
	}

	public GameObject GetObject(string name) {
		if (CacheDictionary.ContainsKey(name)) {
			if (CacheDictionary[name].Container.Count > 0) {
				var obj = CacheDictionary[name].Container.Dequeue();
				obj.transform.SetParent(null, false);
				return obj;
			} else {
				// Objects made here are not counted against MaxCache until they are returned.
				// Names created by CacheObject have no Prefab, so for them an empty queue returns
				// null.
				if (CacheDictionary[name].CacheDataInfo != null && CacheDictionary[name].CacheDataInfo.Prefab != null) {
					return BornObjectByPrefab(CacheDictionary[name].CacheDataInfo.Prefab);
				}
			}
		}
		return null;
	}

	public void CacheObject(string name, GameObject obj) {
		if (!CacheDictionary.ContainsKey(name)) {
			var cacheData = new CacheData();
			cacheData.CacheDataInfo = new CacheDataInfo();
			cacheData.CacheDataInfo.Name = name;
			cacheData.CacheDataInfo.PreloadCount = 0;
			// Names not configured in the inspector get a default cap of 10.
			cacheData.CacheDataInfo.MaxCache = 10;
			CacheDictionary[name] = cacheData;
		}

		if (CacheDictionary[name].IsMeetMaxCount()) {
			//Reach max cache count
			Destroy(obj);
		} else {
			CacheDictionary[name].Container.Enqueue(obj);
			obj.transform.SetParent(CacheContainer.transform, false);
		}
	}
}
