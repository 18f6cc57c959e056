using UnityEngine;

public class TextMeshSetTotalFuel : MonoBehaviour {

    SP_Info spi;
    TextMesh tm;
	// Use this for initialization
	void Start () {
        spi = GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>();
        tm = gameObject.GetComponent<TextMesh>();

        float total_b_fuel = 0;
        if (spi != null && tm != null)
        {
            for (int i = 0; i < spi.GetNumCampaigns(); i++)
            {
                // Any campaign with a best time of -1 makes the whole total -1, shown as "--- u",
                // so a partial sum is never displayed. No campaigns gives "0.00 u".
                if (spi.GetCampaign(i).GetBestTime() == -1)
                {
                    total_b_fuel = -1;
                    break;
                }
                // Sums best fuel, not time; e.g. 3.5 and 2.25 show as "5.75 u".
                total_b_fuel += spi.GetCampaign(i).GetBestFuel();
            }

            if (total_b_fuel != -1)
            {
                tm.text = total_b_fuel.ToString("F") + " u";
            }
            else
            {
                tm.text = "--- u";
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
