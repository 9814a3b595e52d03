using ABIPlugins;

/// <summary>
/// The waiting overlay shown while a request runs; hiding with an error shows the error after it.
/// </summary>
public class UIWating : SingletonPopup<UIWating>
{
    public void Hide(string error)
    {
        Hide(() => SingletonPopup<DialogConfirm>.Instance.Show(error));
    }
}
