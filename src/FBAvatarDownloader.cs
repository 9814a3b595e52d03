/*
 * Fetches Facebook profile pictures through Graph API requests and places them on UI images,
 * always asking for 111 by 111 pixels. The RawImage path keeps textures in a per-id dictionary
 * that is emptied once it holds more than 50 entries, checked before each lookup. The Image path
 * downloads every time and wraps the texture in a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;

public class FBAvatarDownloader : Singleton<FBAvatarDownloader>
{
    private Dictionary<string, Texture2D> cachedTexture = new Dictionary<string, Texture2D>();

    private bool isFlushing;

    public void LoadOrDownloadAvatar(RawImage ava, string id)
    {
        FlushCache();
        if (cachedTexture.ContainsKey(id))
        {
            ava.texture = cachedTexture[id];
        }
        else
            FB.API(Getpicture(id, 111, 111, null, false), HttpMethod.GET, (IGraphResult result) =>
               {
                   // A failed or empty reply leaves the image untouched and caches nothing.
                   if (result.Error != null || result.Texture == null)
                       return;

                   if (result.Texture != null)
                   {
                       // Two requests for the same id can be in flight at once; this check stops
                       // the second reply from adding a duplicate key, which Add would throw on.
                       if (!cachedTexture.ContainsKey(id))
                       {
                           cachedTexture.Add(id, result.Texture);
                       }
                       if (ava != null)
                       {
                           ava.texture = result.Texture;
                       }
                   }
               }
            );
    }

    public void DownloadAvatar(Image ava, string userId)
    {
        FB.API(Getpicture(userId, 111, 111, null, false), HttpMethod.GET, (IGraphResult result) =>
            {
                if (result.Error != null) return;

                if (result.Texture == null)
                    return;

                if (result.Texture != null && ava != null)
                {
                    // The sprite takes the whole texture, whatever size it came back at.
                    ava.sprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
                }
            }
        );
    }

    public void FlushCache()
    {
        if (cachedTexture.Count > 50)
        {
            cachedTexture.Clear();
        }
    }

    /// <summary>
    /// Adds only the options that are supplied; e.g. id 42 with width and height 111 gives
    /// "/42/picture?g&amp;width=111&amp;height=111", and with no options just "/42/picture".
    /// </summary>
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string path = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : string.Empty;
        query += height != null ? "&height=" + height.ToString() : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;
        query += onlyURL ? "&redirect=false" : string.Empty;
        if (query != string.Empty)
            path = path + ("?g" + query);
        return path;
    }
}
