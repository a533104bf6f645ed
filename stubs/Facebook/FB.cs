// A plain stand-in for the Facebook service (a sign-in and sharing service, not rebuilt here): it keeps each post, caption and image bytes, and prints it.
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
	public static readonly List<KeyValuePair<string, byte[]>> posts = new List<KeyValuePair<string, byte[]>>();

	public static void PostPhoto(string caption, byte[] image)
	{
		posts.Add(new KeyValuePair<string, byte[]>(caption, image));
		Debug.Log("Facebook: posted \"" + caption + "\" with a photo of " + image.Length + " bytes");
	}
}
