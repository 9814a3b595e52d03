using System;
using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// Offers to restore the cloud save found after a reinstall: btnRestore and btnCancel hide the
/// popup, then answer true or false to the callback handed with the data (the caller restores it).
/// </summary>
public class SavedGamePopup : SingletonPopup<SavedGamePopup>
{
    public Button btnRestore;
    public Button btnCancel;

    private Action<bool> callback;

    void Start()
    {
        btnRestore.onClick.AddListener(() => Answer(true));
        btnCancel.onClick.AddListener(() => Answer(false));
    }

    public void SetData(SyncData data, Action<bool> callback)
    {
        this.callback = callback;
    }

    void Answer(bool restore)
    {
        Hide(() =>
        {
            if (callback != null)
            {
                callback(restore);
            }
        });
    }
}
