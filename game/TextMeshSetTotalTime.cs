/*
 * Shows on this object's TextMesh the sum of the best times of all campaigns in the SP_Info-tagged
 * object, computed once in Start.
 */
using UnityEngine;

public class TextMeshSetTotalTime : MonoBehaviour {

    SP_Info spi;
    TextMesh tm;
	// Use this for initialization
	void Start () {
        spi = GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>();
        tm = gameObject.GetComponent<TextMesh>();

        float total_b_time = 0;
        if (spi != null && tm != null)
        {
            for (int i = 0; i < spi.GetNumCampaigns(); i++)
            {
                // A best time of -1 in any campaign sets the whole total to -1 and stops the sum,
                // so the text shows "--- s" rather than a partial sum. No campaigns at all gives
                // "0.00 s".
                if (spi.GetCampaign(i).GetBestTime() == -1)
                {
                    total_b_time = -1;
                    break;
                }
                total_b_time += spi.GetCampaign(i).GetBestTime();
            }
            
            if (total_b_time != -1)
            {
                // For example, best times of 12.5 and 30.25 give "42.75 s".
                tm.text = total_b_time.ToString("F") + " s";
            }
            else
            {
                tm.text = "--- s";
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
