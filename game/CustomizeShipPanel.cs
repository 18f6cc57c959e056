using UnityEngine;
using UnityEngine.UI; //for text components

public class CustomizeShipPanel : MonoBehaviour {
	Ship my_Ship;
	Options GameOptions;
	
	public Text boostValueText;
	public Text accelValueText;
	public Text bSizeValueText;
	public Text bSpeedValueText;
	public Text gravDrValueText;
	public Image shipImage;
	
	// Use this for initialization
	void Start (){
		// Needs a Ship component on this same object, used to read stat values.
		my_Ship = gameObject.GetComponent<Ship> ();
		GameOptions = GameObject.FindWithTag ("Options").GetComponent<Options> ();
		SetShipByInt (GameOptions.GetShip1 ());
	}
	
	public void SetShipByInt(int ship1){
		// Guards against a call arriving before Start has run.
		if (GameOptions == null) { //shouldnt have to do this, but sometimes it isnt finding it...a bug in unity maybe?
			GameOptions = GameObject.FindWithTag ("Options").GetComponent<Options> (); }
		GameOptions.SetShip1 (ship1);
		UpdateShipPanel (GameOptions.GetShip1 ());
	}
	
	/// <summary>
	/// Shows the chosen ship's stats and loads its sprite from Resources by path.
	/// </summary>
	private void UpdateShipPanel(int ship1){
		my_Ship.BecomeShipByIndex (ship1); //have a member ship taken turned into ship 1
		boostValueText.text = my_Ship.GetBoost ().ToString ();
		accelValueText.text = my_Ship.GetAccel ().ToString ();
		bSizeValueText.text = my_Ship.GetBSize ().ToString ();
		bSpeedValueText.text = my_Ship.GetBSpeed ().ToString ();
		gravDrValueText.text = my_Ship.GetGravDr ().ToString ();
		// Resources.Load gives null if the path has no sprite, which leaves the image blank.
		shipImage.sprite = (Sprite)Resources.Load(my_Ship.GetSpritePath(),typeof(Sprite));
	}
}
