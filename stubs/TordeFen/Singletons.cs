// Stand-in for the maker's TordeFen library: its Singleton and SingletonPopup are the same as
// ABIPlugins' (they derive from them), so one object answers under either name; so is its
// PopupManager.
namespace TordeFen
{
    public class Singleton<T> : ABIPlugins.Singleton<T> where T : UnityEngine.MonoBehaviour { }

    public class SingletonPopup<T> : ABIPlugins.SingletonPopup<T> where T : ABIPlugins.BasePopup { }

    public class PopupManager : ABIPlugins.PopupManager { }
}
