// Stand-in for the maker's singleton bases that the game names without a namespace:
// Singleton<T> (the same as ABIPlugins'), SingletonGame<T> (a scene singleton: the scene's
// object of T, or a new one) and TSingleton<T> (a plain object made once).
using UnityEngine;

public class Singleton<T> : ABIPlugins.Singleton<T> where T : MonoBehaviour { }

public class SingletonGame<T> : ABIPlugins.Singleton<T> where T : MonoBehaviour { }

public class TSingleton<T> where T : class, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null) instance = new T();
            return instance;
        }
    }
}
