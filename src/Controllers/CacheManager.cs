/*
 * Keeps pools of inactive GameObjects, one first-in-first-out queue per string key, parented under
 * this component's object while pooled. Callers put objects in with CacheGameObject and take them
 * out with GetGameObject under the same key; the two Clear methods destroy pooled objects instead
 * of handing them back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CacheManager : MonoBehaviour, ICacheManager
{
    private Dictionary<string, Queue<GameObject>> _cacheDictionary;
    /// <summary>
    /// Created on first access, so every method works without an Awake or Start step.
    /// </summary>
    private Dictionary<string, Queue<GameObject>> CacheDictionary
    {
        get
        {
            if (_cacheDictionary == null)
            {
                _cacheDictionary = new Dictionary<string, Queue<GameObject>>();
            }
            return _cacheDictionary;
        }
    }

    public GameObject GetGameObject(string key)
    {
        // Returns null both for an unknown key and for a key whose queue is empty; callers must
        // then create the object themselves.
        if (CacheDictionary.ContainsKey(key) && CacheDictionary[key].Count > 0)
        {
            GameObject result = CacheDictionary[key].Dequeue();

            result.transform.SetParent(null, false);
            result.gameObject.SetActive(true);

            return result;
        }
        return null;
    }

    public void CacheGameObject(string key, GameObject obj)
    {
        if (CacheDictionary.ContainsKey(key) == false)
        {
            CacheDictionary[key] = new Queue<GameObject>();
        }
        obj.transform.SetParent(gameObject.transform, false);
        obj.SetActive(false);
        CacheDictionary[key].Enqueue(obj);
    }

    public void ClearObjectByKey(string key)
    {
        if (CacheDictionary.ContainsKey(key))
        {
            while (CacheDictionary[key].Count > 0)
            {
                GameObject obj = CacheDictionary[key].Dequeue();

                obj.transform.SetParent(null, false);
                Destroy(obj);
            }
            CacheDictionary.Remove(key);
        }
    }

    public void ClearAll()
    {
        foreach (KeyValuePair<string, Queue<GameObject>> entry in CacheDictionary)
        {
            Queue<GameObject> cache = entry.Value;
            while (cache.Count > 0)
            {
                GameObject obj = cache.Dequeue();
                obj.transform.SetParent(null, false);
                Destroy(obj);
            }
        }
        // Cleared only after the loop, because removing entries while the foreach enumerates the
        // dictionary would throw.
        CacheDictionary.Clear();
    }
}
