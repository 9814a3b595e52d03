/// <summary>A friend's status changed.</summary>
public delegate void OnFriendStatusUpdate(StatusData data);
