using UnityEngine;


[RequireComponent ( typeof( UIInput ) )]
public class UIInputNumberValidator : MonoBehaviour
{
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Add validation
		GetComponent<UIInput>().validator	= new UIInput.Validator( NumbersOnly );
	}
	
	
	/// <summary>
	/// Validation method passed to UIInput
	/// </summary>
	public char NumbersOnly( string currentText, char nextChar )
	{
		// Is it a digit
		int j			= ( int )nextChar;
		
		// Only codes 48 to 57, the ASCII digits '0' to '9', are accepted. Returning '\0' rejects
		// the character.
		if ( j > 47 && j < 58 )
			return nextChar;
		
		// Otherwise
		return '\0';
	}
}
