/*
 * Fills one leaderboard row. Start takes the entry from GAMESTATE.EV, or builds the local player's
 * entry from event-keyed PlayerPrefs. Show then writes the name, level and coin texts, and with
 * LeaderBoard set it also requests a Facebook profile picture and applies it as the avatar sprite.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TopEvent : MonoBehaviour
{
	public EventGame Infor;

	public Image Avatar;

	public Text Name;

	public Text Level;

	public Text Acoin;

	private Sprite avatar;

	public int top;

	public bool LeaderBoard = true;

	private void Start()
	{
		// Any top other than 30 indexes GAMESTATE.EV directly, so it must be valid there. A top of
		// 30 builds the row from the current player's saved level and coins instead.
		if (top != 30)
		{
			Infor = GAMESTATE.EV[top];
			Show();
			return;
		}
		Infor = new EventGame(1000, GAMESTATE.name, GAMESTATE.user_id, PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent), PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent));
		Show();
	}

	private void Update()
	{
	}

	public void Show()
	{
		if (LeaderBoard)
		{
			Name.text = Infor.b;
			Level.text = Infor.d.ToString();
			Acoin.text = Infor.e.ToString();
			Setimagewithid(Infor.c);
		}
		else
		{
			Name.text = Infor.b;
			Level.text = Infor.d.ToString();
			Acoin.text = Infor.e.ToString();
		}
	}

	public void Setimagewithid(string id)
	{
		FB.API(Getpicture(id, 111, 111), HttpMethod.GET, delegate(IGraphResult result)
		{
			if (result.Error != null)
			{
				Debug.LogError(result.Error + ": for friend " + id);
			}
			else if (result.Texture == null)
			{
				Debug.Log("LoadFriendImg: No Texture returned");
			}
			else
			{
				if (result.Texture != null)
				{
					// The sprite uses the 100×100 region starting at the texture's bottom-left
					// corner, pivoted at its center.
					avatar = Sprite.Create(result.Texture, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
					Avatar.sprite = avatar;
				}
			}
		});
	}

	/// <summary>
	/// Builds a Graph API path. For example, Getpicture("42", 111, 111) gives
	/// "/42/picture?g&amp;width=111&amp;height=111", and with no options it stays "/42/picture".
	/// </summary>
	public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
	{
		string path = $"/{facebookID}/picture";
		string query = ((!width.HasValue) ? string.Empty : ("&width=" + width));
		query += ((!height.HasValue) ? string.Empty : ("&height=" + height));
		query += ((type == null) ? string.Empty : ("&type=" + type));
		if (onlyURL)
		{
			query += "&redirect=false";
		}
		if (query != string.Empty)
		{
			path = path + "?g" + query;
		}
		return path;
	}
}
