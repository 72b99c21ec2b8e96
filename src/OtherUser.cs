/*
 * Singleton of profile fields, defaulting to avatar "default", an empty Facebook id, and zero
 * level and Elo.
 */
using UnityEngine;

public class OtherUser : Singleton<OtherUser> {
	public string Avatar = "default";
	public string FBUserID = string.Empty;
	public string UserID;
	public string UserName;
	public float Level = 0;
	public int Elo=0;
    public Texture FacebookAvatar;
}
