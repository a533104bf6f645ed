/*
 * Clicking asks every active GridBuilder in the scene to go Back.
 */
using UnityEngine;

public class DoneButton : MonoBehaviour {
	
	void OnClick()
	{
		
		GridBuilder[] gridBuilders = (GridBuilder[]) FindObjectsOfType(typeof(GridBuilder));
		
		foreach(GridBuilder gb in gridBuilders)
		{
			gb.Back();	
		}
	}
	
	
}
