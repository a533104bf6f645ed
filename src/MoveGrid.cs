/*
 * Pushes the scene's thresholded draggable panel sideways when the image button on this object is
 * clicked.
 */
using UnityEngine;

public class MoveGrid : MonoBehaviour {

	public float momentumAmount = 1f;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		UIImageButton button	= transform.GetComponent<UIImageButton>();
		UIEventListener.Get(button.gameObject).onClick += MovePos;
	}

	void MovePos (GameObject go) {
		
		UIDraggablePanelWithThresholds  panel	= (UIDraggablePanelWithThresholds)FindObjectOfType( typeof(UIDraggablePanelWithThresholds) );
		DebugEx.Assert( panel );
		
		// Names containing "Right" get negative x momentum and all others positive; Press(false)
		// then runs the panel's release path.
		if(go.name.Contains("Right"))
		{
			panel.currentMomentum = new Vector2(-momentumAmount,0);
			panel.Press(false);
		}
		else
		{
			panel.currentMomentum = new Vector2(momentumAmount,0);
			panel.Press(false);
		}
	}
}
