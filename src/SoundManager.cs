/*
 * Starts the attached audio only when it isn't already playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	void Start () 
	{		
	}
	
	public void PlaySound ()
	{
		if( !audio.isPlaying )
		{
			audio.Play();
		}
	}
}
