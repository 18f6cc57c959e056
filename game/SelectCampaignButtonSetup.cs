using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Campaign button. It is wired up once in Start, so a later unlock needs the button recreated to
/// become clickable.
/// </summary>
public class SelectCampaignButtonSetup : MonoBehaviour
{
    private SP_Panel spPanel;
    private SP_Info spInfo;

    public int campaignIndex;


    // Use this for initialization
    void Start()
    {
        spPanel = GameObject.FindWithTag("SP_Panel").GetComponent<SP_Panel>();
        spInfo = GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>();

        // IF CAMPAIGN IS UNLOCKED...
        if(spInfo.CampaignIsUnlocked(campaignIndex))
        {
            gameObject.GetComponent<Button>().onClick.AddListener(() => {
                // Resets to mission 0 first, so SetCampaignByIndex reapplies mission 0 rather than
                // the previous campaign's mission index.
                spPanel.SetMissionByIndex(0);
                spPanel.SetCampaignByIndex(campaignIndex);
            });
        }
        else
        {
            gameObject.GetComponent<ButtonColorHelper>().TurnDisabledColor();
        }
    }


    //WHEN USER DELETES PROFILE, HAVE TO REMOVE PREVIOUS SELECT + DISABLE BUTTON
    private void DisableDueToPDDelete()
    {
        if(this.campaignIndex != 0)
        {
            gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            gameObject.GetComponent<ButtonColorHelper>().TurnDisabledColor();
        }
    }




    // Update is called once per frame
    void Update()
    {

    }

}
