/*
 * A scene singleton that builds one Transform pool per assigned bullet prefab in Start, so
 * bulletsPool[i] matches bulletPrefabs[i]; the list is null before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Util;

public class PoolManager : MonoSingleton_OnlyGM<PoolManager>
{
    public List<Transform> bulletPrefabs;
    public List<ComponentPool<Transform>> bulletsPool;
    private void Start()
    {
        bulletsPool = new List<ComponentPool<Transform>>();
        for (int i = 0; i < bulletPrefabs.Count; i++)
        {
            bulletsPool.Add(ComponentPool<Transform>.Create(bulletPrefabs[i], 10, 0, 0, true, true));
        }
    }
}
