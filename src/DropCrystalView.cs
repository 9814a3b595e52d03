/// <summary>
/// The notice that a boss dropped a crystal: Show opens it for two seconds.
/// </summary>
public class DropCrystalView : SingletonGame<DropCrystalView>
{
    public void Show()
    {
        gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", 2f);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
