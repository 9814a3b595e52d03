/*
 * Chat login screen: prefills the name field from the saved NameUser, and on connect saves a
 * non-empty name, connects with channels World and VietNam, and loads ChatScene when the callback
 * runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChatHomeManager : MonoBehaviour {
	public InputField inputFieldUsername;
	void Awake() {
		string userName = PlayerPrefs.GetString("NameUser", string.Empty);
		if(!string.IsNullOrEmpty(userName)) {
			inputFieldUsername.text = userName;
		}
	}

	public void OnClickConnect() {
		if(!string.IsNullOrEmpty(inputFieldUsername.text)) {
			PlayerPrefs.SetString("NameUser", inputFieldUsername.text);
		}
		// An empty name is still passed to Connect; only saving it is skipped, and the success
		// flag is ignored.
		ChatHandler.Instance.Connect(inputFieldUsername.text, GAMESTATE.user_id, GetDefaultChannelToJoin(), delegate(bool success) {
			SceneManager.LoadScene("ChatScene");
		});
	}

	string[] GetDefaultChannelToJoin() {
		return new string [] { "World", "VietNam" };
	}
}
