/*
 * In Start, each mission button checks whether its mission in SP_Info's active campaign is
 * unlocked. If so, a click selects that mission on SP_Panel; otherwise the button is greyed. The
 * check runs once, so the state is fixed when SP_Panel instantiates the mission-list prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectMissionButtonSetup : MonoBehaviour
{
    private SP_Panel spPanel;
    private SP_Info spInfo;

    public int missionIndex;


    // Use this for initialization
    void Start()
    {
        spPanel = GameObject.FindWithTag("SP_Panel").GetComponent<SP_Panel>();
        spInfo = GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>();

        // IF MISSION IS UNLOCKED...
        if(spInfo.MissionIsUnlocked(spInfo.GetActiveCampaignNum(), missionIndex))
        {
            gameObject.GetComponent<Button>().onClick.AddListener(() => {
                spPanel.SetMissionByIndex(missionIndex);
            });
        }
        else
        {
            gameObject.GetComponent<ButtonColorHelper>().TurnDisabledColor();
        }
    }



    // Update is called once per frame
    void Update()
    {

    }

}
