/*
 * Gives a MonoBehaviour subclass a static accessor that finds the scene object of type T on first
 * use and caches it. The lowercase and capitalized properties run the same lookup and share the
 * same cached field.
 */
using UnityEngine;  
public class MonoSingleton_OnlyGM<T> : MonoBehaviour where T : MonoBehaviour {  
    static object _lock = new object ();  
    static T _instance; 
  
    public static T instance
    {
        get 
        {        
            if (_instance == null)  
            {
                // While no object exists, every access repeats the scene search, logs an error and
                // returns null.
                _instance = FindObjectOfType(typeof(T)) as T;  
                if (_instance == null)  
                {  
                    Debug.LogError("Can't Find " + typeof (T)); 
                    return null;  
                }
            }  
            return _instance;  
        }
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    Debug.LogError("Can't Find " + typeof(T));
                    return null;
                }
            }
            return _instance;
        }
    }
}  
