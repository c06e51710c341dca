using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide pool of GameObjects by key. Collected objects are deactivated and kept under the
/// pool; a create with the same key hands one of them out again before cloning the prefab.
/// </summary>
public class GameObjectPool : MonoSingleton_OnlyGM<GameObjectPool>
{
    private Dictionary<string, List<GameObject>> _Pools = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// The key each object was created under, so CollectObject knows where it goes back.
    /// </summary>
    private Dictionary<GameObject, string> _Keys = new Dictionary<GameObject, string>();

    /// <summary>
    /// A collected object under key, or null when there is none. Objects destroyed while out of
    /// the pool (with a parent or a scene) are dropped.
    /// </summary>
    private GameObject TakeCollected(string key)
    {
        List<GameObject> list;
        if (!_Pools.TryGetValue(key, out list))
        {
            return null;
        }
        while (list.Count > 0)
        {
            GameObject go = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// A reused object is placed like Instantiate(prefab, position, rotation, parent) places a
    /// new one: under parent with the prefab's local scale, at the given world position.
    /// </summary>
    private GameObject Create(string key, GameObject prefab, Vector3 position, Quaternion rotation, Transform parent, bool active)
    {
        GameObject go = TakeCollected(key);
        if (go == null)
        {
            go = Instantiate(prefab, position, rotation, parent);
            go.name = prefab.name;
            _Keys[go] = key;
        }
        else
        {
            go.transform.SetParent(parent, false);
            go.transform.localScale = prefab.transform.localScale;
            go.transform.position = position;
            go.transform.rotation = rotation;
        }
        go.SetActive(active);
        return go;
    }

    public GameObject CreateObject(string key, GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Create(key, prefab, position, rotation, null, true);
    }

    /// <summary>
    /// Same as CreateObject but the object is handed out inactive, for the caller to set up first.
    /// </summary>
    public GameObject CreateObjectWithNoActivity(string key, GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Create(key, prefab, position, rotation, null, false);
    }

    public GameObject CreateUIObject(string key, GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
    {
        return Create(key, prefab, position, rotation, parent, true);
    }

    public PathPoint CreatePathObject(string key, GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return CreateObject(key, prefab, position, rotation).GetComponent<PathPoint>();
    }

    /// <summary>
    /// Deactivates the object and keeps it under the pool. An object the pool did not create is
    /// kept under its name.
    /// </summary>
    public void CollectObject(GameObject go)
    {
        string key;
        if (!_Keys.TryGetValue(go, out key))
        {
            key = go.name;
            _Keys[go] = key;
        }
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        List<GameObject> list;
        if (!_Pools.TryGetValue(key, out list))
        {
            list = new List<GameObject>();
            _Pools[key] = list;
        }
        list.Add(go);
    }

    public void CollectObject(GameObject go, float delay)
    {
        StartCoroutine(CollectDelay(go, delay));
    }

    private IEnumerator CollectDelay(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        CollectObject(go);
    }

    /// <summary>
    /// A path point starts counting its distance again when it is handed out next.
    /// </summary>
    public void CollectObjectPath(PathPoint point)
    {
        point.nowDistance = 0;
        CollectObject(point.gameObject);
    }
}
