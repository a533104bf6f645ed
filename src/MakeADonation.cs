/*
 * Opens a fixed donation web page on click, and supplies an MD5 helper that returns a string's
 * UTF-8 digest as lowercase hex.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class MakeADonation : MonoBehaviour 
{	
	void OnClick ()
	{
		string url = "http://www.justgiving.com/sample-donation-page";	
		
		Application.OpenURL(url);
	}
}

public class MD5
{
    public static string Md5Sum(string strToEncrypt)
	{
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two hex digits, e.g. 10 gives a and is padded to 0a, so 16 bytes
            // give 32 characters.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
