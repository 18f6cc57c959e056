using UnityEngine;
using UnityEngine.UI; //for the UI components

/// <summary>
/// Recolours the Image on this object to show selected, unselected or disabled state.
/// </summary>
public class ButtonColorHelper : MonoBehaviour {

	bool isDisabled=false;

	// Use this for initialization
	void Start (){
	}
	
	// Update is called once per frame
	void Update (){
	
	}

	/// <summary>
	/// Orange highlight for the selected button; Image colour channels run 0 to 1, so 252/255 is
	/// about 0.99.
	/// </summary>
	public void TurnSelectedColor(){
		gameObject.GetComponent<Image>().color = new Color(252f/255f,85f/255f,12f/255f);
	}

	public void TurnUnselectedColor(){
		gameObject.GetComponent<Image>().color = Color.white;
	}

	/// <summary>
	/// Dark grey for a disabled button; the flag stays set, since no method here clears it again.
	/// </summary>
	public void TurnDisabledColor(){
		gameObject.GetComponent<Image>().color = new Color(35f/255f,47f/255f,51f/255f);
		isDisabled = true;
	}
	
	public bool IsDisabled(){
		return isDisabled;
	}
}
