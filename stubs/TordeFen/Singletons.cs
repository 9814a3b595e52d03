// Stand-in for the maker's TordeFen library: its Singleton and SingletonPopup are the same as
// ABIPlugins' (they derive from them), so one object answers under either name.
namespace TordeFen
{
    public class Singleton<T> : ABIPlugins.Singleton<T> where T : UnityEngine.MonoBehaviour { }

    public class SingletonPopup<T> : ABIPlugins.SingletonPopup<T> where T : ABIPlugins.BasePopup { }
}
