// Stand-in for the maker's ABIPlugins library: PopupManager, the stack of open popups that the
// back button closes from the top.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ABIPlugins
{
    public class PopupManager : Singleton<PopupManager>
    {
        public Stack<BasePopup> popupStacks = new Stack<BasePopup>();

        /// <summary>Makes the manager ready before the first popup opens.</summary>
        public void Preload() { Prune(); }

        /// <summary>Hides the top open popup; false when none is open.</summary>
        public bool SequenceHidePopup()
        {
            Prune();
            if (popupStacks.Count == 0) return false;
            popupStacks.Peek().Hide();
            return true;
        }

        internal void Push(BasePopup popup)
        {
            Remove(popup);
            popupStacks.Push(popup);
        }

        internal void Remove(BasePopup popup)
        {
            if (!popupStacks.Contains(popup)) return;
            popupStacks = new Stack<BasePopup>(popupStacks.Where(p => p != popup).Reverse());
        }

        void Prune()
        {
            popupStacks = new Stack<BasePopup>(popupStacks.Where(p => p != null && p.gameObject.activeSelf).Reverse());
        }
    }
}
