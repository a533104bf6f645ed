// A plain stand-in for Twitter (a sign-in service, not rebuilt here): it gives the PIN sign-in address, takes a PIN of digits, and keeps and prints each tweet.
using System.Collections.Generic;
using UnityEngine;

public static class Twitter
{
	public const string SignInUrl = "https://api.twitter.com/oauth/authorize";
	public static readonly List<KeyValuePair<string, byte[]>> tweets = new List<KeyValuePair<string, byte[]>>();
	static bool s_signedIn;

	public static bool SignIn(string pin)
	{
		// Any digit string signs in; Twitter checks PINs.
		s_signedIn = pin.Length > 0 && pin.TrimStart("0123456789".ToCharArray()).Length == 0;
		return s_signedIn;
	}

	public static void Tweet(string text, byte[] image)
	{
		if (!s_signedIn)
		{
			Debug.LogError("Twitter: not signed in");
			return;
		}
		tweets.Add(new KeyValuePair<string, byte[]>(text, image));
		Debug.Log("Twitter: tweeted \"" + text + "\" with a photo of " + image.Length + " bytes");
	}
}
