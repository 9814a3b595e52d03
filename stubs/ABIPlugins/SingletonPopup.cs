// Stand-in for the maker's ABIPlugins library: popups. A small working replacement: a popup is an
// object that Show makes active and puts on PopupManager's stack, and Hide takes off the stack and
// makes inactive, then runs the action it was handed. Instance is the scene's popup of T, or a new
// one, hidden until shown.
using System;
using UnityEngine;

namespace ABIPlugins
{
    public class BasePopup : MonoBehaviour
    {
        public virtual void Show(Action onShowing = null, bool animated = true, Action onShown = null)
        {
            onShowing?.Invoke();
            gameObject.SetActive(true);
            PopupManager.Instance.Push(this);
            onShown?.Invoke();
        }

        public virtual void Hide() { Hide(null); }

        public virtual void Hide(Action onHidden)
        {
            PopupManager.Instance.Remove(this);
            gameObject.SetActive(false);
            onHidden?.Invoke();
        }
    }

    public class SingletonPopup<T> : BasePopup where T : BasePopup
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>(true);
                if (instance == null) instance = Engine.Make<T>(false);
                return instance;
            }
        }
    }
}
