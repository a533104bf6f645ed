/*
 * On click, sets Target's hierarchy active state; a help close also plays _sound once.
 */
using UnityEngine;

public class SetActiveRecursive : MonoBehaviour {
	
	public bool MakeActive;
	public GameObject Target;
	
	public bool _isHelpClose = false;
	public AudioSource _sound;
	
	void OnClick() {
		Target.SetActiveRecursively(MakeActive);
		if(_isHelpClose) {
			_sound.Play();
			_isHelpClose = false;
		}
	}
}
