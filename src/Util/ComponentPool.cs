using System.Collections.Generic;
using UnityEngine;

namespace Util
{
    /// <summary>
    /// Pool of copies of one prefab component. Idle copies wait under the pool's root object;
    /// Spawn hands out an idle one (or a new clone) and Despawn takes it back under the root.
    /// </summary>
    public class ComponentPool<T> where T : Component
    {
        private T _Prefab;
        private Transform _Root;
        private Stack<T> _Idle = new Stack<T>();
        private int _MaxIdleCount;
        private int _MaxCount;
        private int _Count;
        private bool _ToggleActive;

        /// <param name="preloadCount">copies made at once and left idle</param>
        /// <param name="maxIdleCount">most idle copies kept; Despawn destroys the rest; 0 keeps all</param>
        /// <param name="maxCount">most copies in existence; Spawn returns null past it; 0 is no limit</param>
        /// <param name="toggleActive">Spawn activates the copy and Despawn deactivates it</param>
        /// <param name="dontDestroyOnLoad">the root with its idle copies survives scene loads</param>
        public static ComponentPool<T> Create(T prefab, int preloadCount, int maxIdleCount, int maxCount, bool toggleActive, bool dontDestroyOnLoad)
        {
            ComponentPool<T> pool = new ComponentPool<T>();
            pool._Prefab = prefab;
            pool._MaxIdleCount = maxIdleCount;
            pool._MaxCount = maxCount;
            pool._ToggleActive = toggleActive;
            pool._Root = new GameObject("Pool_" + prefab.name).transform;
            if (dontDestroyOnLoad)
            {
                Object.DontDestroyOnLoad(pool._Root.gameObject);
            }
            for (int i = 0; i < preloadCount; i++)
            {
                pool.Despawn(pool.CreateCopy());
            }
            return pool;
        }

        private T CreateCopy()
        {
            _Count++;
            T copy = Object.Instantiate(_Prefab, _Root);
            copy.name = _Prefab.name;
            return copy;
        }

        public T Spawn()
        {
            T item = null;
            // Idle copies destroyed with the root on a scene load read as null and are dropped.
            while (item == null && _Idle.Count > 0)
            {
                item = _Idle.Pop();
                if (item == null)
                {
                    _Count--;
                }
            }
            if (item == null)
            {
                if (_MaxCount > 0 && _Count >= _MaxCount)
                {
                    return null;
                }
                item = CreateCopy();
            }
            if (_ToggleActive)
            {
                item.gameObject.SetActive(true);
            }
            return item;
        }

        public void Despawn(T item)
        {
            if (_MaxIdleCount > 0 && _Idle.Count >= _MaxIdleCount)
            {
                _Count--;
                Object.Destroy(item.gameObject);
                return;
            }
            if (_ToggleActive)
            {
                item.gameObject.SetActive(false);
            }
            item.transform.SetParent(_Root);
            _Idle.Push(item);
        }
    }
}
