using System;
using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// A message with OK and cancel. Each button hides the dialog, then runs the action it was handed
/// for it (none for a plain message); where OK has none, it runs cancel's: a message that leads on,
/// such as Show(text, null, leave).
/// </summary>
public class DialogConfirm : SingletonPopup<DialogConfirm>
{
    public Text txtMessage;
    public Button btnOk;
    public Button btnCancel;

    private Action yesAction;
    private Action noAction;

    void Start()
    {
        btnOk.onClick.AddListener(() => Hide(yesAction ?? noAction));
        btnCancel.onClick.AddListener(() => Hide(noAction));
    }

    public void Show(string message, Action yes = null, Action no = null)
    {
        txtMessage.text = message;
        yesAction = yes;
        noAction = no;
        base.Show();
    }
}
