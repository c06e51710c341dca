/*
 * Generic per-type singleton for components. Instance returns the cached T if there is one,
 * otherwise the first T found in the scene, otherwise a fresh T on a new GameObject named with an
 * underscore and the type name, which survives scene loads. The cache is dropped on application
 * quit.
 */
using UnityEngine;

namespace DevelopEngine
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance;

        public static T  Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(T)) as T;
                    if (instance == null)
                    {
                        instance = new GameObject("_" + typeof(T).Name).AddComponent<T>();
                        DontDestroyOnLoad(instance);
                    }
                }

                return instance;
            }
        }

        private void OnApplicationQuit()
        {
            if (instance != null)
            {
                instance = null;
            }
        }

        /// <summary>
        /// OnCreate runs on every call, not only when the instance is first made.
        /// </summary>
        public static T CreateInstance()
        {

            if (Instance != null)
            {
                Instance.OnCreate();
            }

            return instance;
        }

        protected virtual void OnCreate()
        {
            
        }
    }
}
