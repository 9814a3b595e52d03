/*
 * Represents a chat user whose identity is a ten-character id followed by the nickname in one
 * sender string.
 */
using System;
using UnityEngine;

public class ChatUserData
{
    public string id;
    public string name;
    public string fbId { get; set; }
    public int status { get; set;}

    public ChatUserData()
    {

    }

    public ChatUserData(string id, string name)
    {
        this.id = id;
        this.name = name;
    }

    public static  ChatUserData Create(string name) {
        // The id is created once with StringUtils.RandomString(10) and stored under "chatId", so
        // later sessions reuse it.
        string id = PlayerPrefs.GetString("chatId", string.Empty);
        if (string.IsNullOrEmpty(id)) {
            id = StringUtils.RandomString(10);
            PlayerPrefs.SetString("chatId", id);
        }
        return new ChatUserData(id, name);
    }

    /// <summary>
    /// This reverses SenderID: the first ten characters become the id and the rest the name.
    /// </summary>
    public static ChatUserData Parse(string sender) {
        string id = sender.Substring(0, 10);
        string name = sender.Substring(10, (sender.Length - 10));
        return new ChatUserData(id, name);
    }

    public bool IsSameUser(ChatUserData other) {
        return this.id.Equals(other.id);
    }

    public bool IsHaveAvatar() {
        return !string.IsNullOrEmpty(fbId);
    }

    public string Nickname {
        get {
            return this.name;
        }
    }
    public string SenderID {
        get {
            return this.id + this.name;
        }
    }
}
