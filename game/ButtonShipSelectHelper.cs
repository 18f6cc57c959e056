using UnityEngine;
using UnityEngine.UI; //for the UI components

public class ButtonShipSelectHelper : MonoBehaviour {

	GameObject my_GO; //reference to my Game Object - dont need its transform
	/// <summary>
	/// Compared with the options' ship 1 value; each button in the group needs its own index.
	/// </summary>
	public int ShipIndex = 1;

	// Use this for initialization
	void Awake (){
		my_GO = gameObject;
	}

	void Start(){
		ColorBySelection (); //check which ship is selected and set coloring accordingly
	}
	
	// Update is called once per frame
	void Update (){
	
	}

	/// <summary>
	/// Recolours from the stored choice, so it is also used after saved data is cleared.
	/// </summary>
	public void ColorBySelection(){
		int ship1 = GameObject.FindWithTag ("Options").GetComponent<Options>().GetShip1();
		if (ship1 == ShipIndex) { TurnSelectedColor();}
		else { TurnUnselectedColor();}
	}

	/// <summary>
	/// Highlights this button and whitens every other ship button, so only one ever shows as
	/// selected.
	/// </summary>
	public void TurnSelectedColor(){
		gameObject.GetComponent<Image>().color = new Color(252f/255f,85f/255f,12f/255f);
		//need to reset all other buttons' colors
		foreach (ButtonShipSelectHelper bssh in FindObjectsOfType(typeof(ButtonShipSelectHelper)))
		{
			// my_GO is set in Awake; this comparison skips the clicked button itself.
			if (bssh.gameObject!=my_GO){ //as long as the target is not the button clicked
				bssh.TurnUnselectedColor();
				}
		}
	}

	public void TurnUnselectedColor(){
		gameObject.GetComponent<Image>().color = Color.white;
	}
}
