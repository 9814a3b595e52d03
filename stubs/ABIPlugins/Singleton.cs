// Stand-in for the maker's ABIPlugins library: Singleton<T>. A small working replacement:
// Instance is the scene's object of T (active or not), or a new object carrying T, made whole
// as the library's prefab would be.
using UnityEngine;

namespace ABIPlugins
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>(true);
                if (instance == null) instance = Engine.Make<T>(true);
                return instance;
            }
        }
    }
}
