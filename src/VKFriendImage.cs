/*
 * A plain holder pairing a Texture2D with a long user id, with no logic of its own.
 */
using UnityEngine;

public class VKFriendImage
{
	public Texture2D Img;
	public long VKUserId;
	
}
