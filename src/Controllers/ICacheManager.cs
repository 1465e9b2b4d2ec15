/*
 * Global-namespace contract for storing and fetching GameObjects by string key.
 */
using UnityEngine;

public interface ICacheManager
{
    GameObject GetGameObject(string key);
    void CacheGameObject(string key, GameObject obj);
}
