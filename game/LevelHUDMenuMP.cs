using UnityEngine;
using UnityEngine.UI;

public class LevelHUDMenuMP : MonoBehaviour {

	public Text Time_t;
	public Text Fuel_t;
	public Slider GravDr_t;
	public Slider Boost_t;
	Rocket r;

	void Start () {
		r = GameObject.FindWithTag ("Ship").GetComponent<Rocket> ();
	}

	/// <summary>
	/// Private, so other components cannot call it from here.
	/// </summary>
	void SetRocket(Rocket new_r){
		r = new_r;
	}

	// Update is called once per frame
	void Update () {
		UpdateValues ();
	}
	void UpdateValues(){
		// Null once the ship is destroyed or no tagged ship is found; the HUD then stops updating.
		if (r != null) {
			Fuel_t.text = r.GetTotalFuelTimer().ToString ("F")+" u";
		//these take in values from 0 to 1 (maxValue)
		GravDr_t.value = r.GetGravDrFraction();
		Boost_t.value = r.GetBoostFraction();
		}
	}

}
