/*
 * Each frame copies mission time from the win trigger, and fuel, grav drive and boost fractions
 * from the tagged ship, into HUD text and sliders until told the ship exploded.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelHUDMenuSP : MonoBehaviour {

	public Text Time_t;
	public Text Fuel_t;
	public Slider GravDr_t;
	public Slider Boost_t;
	bool shipExploded = false;
	Rocket r;
	PortalMissionSuccess pms;

	void Start () {
		r = GameObject.FindWithTag ("Ship").GetComponent<Rocket> ();
		pms = GameObject.FindWithTag ("WinTrigger").GetComponent<PortalMissionSuccess> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!shipExploded) {UpdateValues();}
	}

	void UpdateValues(){
		Time_t.text = pms.GetTime ().ToString ("F") + " s";
		Fuel_t.text = r.GetTotalFuelTimer ().ToString ("F") + " u";
		//these take in values from 0 to 1 (maxValue)
		GravDr_t.value = r.GetGravDrFraction ();
		Boost_t.value = r.GetBoostFraction ();
	}

	/// <summary>
	/// After this call Update skips UpdateValues, freezing the last shown values.
	/// </summary>
	public void SetShipExploded(){
		shipExploded = true;
	}
}
