/*
 * Lazily supplies one shared MonoBehaviour of type T. Instance first looks for an existing object
 * in the scene, and only if none exists does it create a new GameObject that persists across scene
 * loads. After the application begins quitting, it returns null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    /// <summary>
    /// Static fields in a generic class are separate for each T, so every singleton type has its
    /// own lock, instance and quit flag.
    /// </summary>
    private static object _lock = new object();
    private static T _instance;

    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            // Once the application quits, returns null instead of creating a new object during
            // shutdown.
            if (applicationIsQuitting)
                return null;

            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // When several objects of T exist, the first one found is cached and returned,
                    // and no new object is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                        return _instance;

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                    }
                }
                return _instance;
            }
        }
    }

    /// <summary>
    /// Unity calls this on quit. Setting the flag stops Instance from creating a new object while
    /// scene objects are being destroyed.
    /// </summary>
    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
