/*
 * Periodically fades a sprite in, holds it, then fades it out: Update adds up elapsed time and,
 * once it reaches the timer, starts the showImage coroutine and resets the count.
 */
using UnityEngine;
using System.Collections;

public class FlashingImage : MonoBehaviour 
{
	public float t;
	
	public UISprite _flashingImage;
	
	public float timer = 120;
	
	public bool _isFirst = true;
	
	void Update ()
	{
		this.t += Time.deltaTime;
		
		if(this.t >= timer)
		{
			this.StartCoroutine( this.showImage( 1f ) );
			// Only the timer increase depends on the flag, so the first flash comes at 120 seconds
			// and later ones every 300 seconds.
			if(_isFirst) 
			timer += 180f;
			_isFirst = false;
			this.t = 0;	
		}
	}
	
	IEnumerator showImage (float seconds) 
	{
		float time = 0.0f; 
		while ( time < seconds ) 
		{
			time += Time.deltaTime;
			if ( time > seconds ) time = seconds;
			
			// Alpha rises linearly while the colour channels stay the same, e.g. 0.5 seconds into
			// a 1 second fade gives 0.5.
			_flashingImage.color = new Color (_flashingImage.color.r, _flashingImage.color.g, _flashingImage.color.b, 0.0f + time / seconds);
			
			yield return 0;		
		}
		
		yield return new WaitForSeconds(10.0f);
		
		time = 0.0f; 
		while ( time < seconds ) 
		{
			time += Time.deltaTime;
			if ( time > seconds ) time = seconds;
			
			_flashingImage.color = new Color (_flashingImage.color.r, _flashingImage.color.g, _flashingImage.color.b, 1.0f - time / seconds);
			
			yield return 0;		
		}
	}
}
