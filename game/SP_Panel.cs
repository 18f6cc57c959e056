/*
 * Drives the single-player menu. It shows a campaign and mission with their best time and fuel,
 * and swaps in the campaign's mission-button prefab. Selections go through SetCampaignByIndex and
 * SetMissionByIndex, which also write the active indices back to SP_Info and recolor the select
 * buttons. Submit launches the shown mission only while the menu animator is in the SinglePlayer
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SP_Panel : MonoBehaviour {

    private string LevelToLoad;

    /// <summary>
    /// These cache what is on screen; they are changed only through SetCampaign and SetMission.
    /// </summary>
    private Campaign activeCampaign;
    private Mission activeMission;

	public Animator menu_anim;

    public Text CampaignName_Te;
    public Text MissionName_Te;

    public GameObject MissionListPanel_GO;

    private SP_Info info;


	public Text MissionBestFuel;
	public Text MissionBestTime;
	public Text CampaignBestFuel;
	public Text CampaignBestTime;

	// Use this for initialization
	void Start () {
        // SP_Info must be found before the call below, which reads and writes it.
        info = GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>();

        // Reopens the campaign that SP_Info last had active.
        SetCampaignByIndex(info.GetActiveCampaignNum());


        Screen.showCursor = true;
	}
	
	// Update is called once per frame
	void Update () {
	
        if(Input.GetButtonDown("Submit") && PanelIsBeingLookedAt() )
        {
            LaunchLevel();
        }

    }

    private bool PanelIsBeingLookedAt()
    {
        // Checks only animator layer 0, so Submit is ignored during any other state, including
        // transitions into it.
        return menu_anim.GetCurrentAnimatorStateInfo(0).IsName("SinglePlayer");
    }


    public void SetCampaignByIndex(int index)
    {
        // SetCampaign shows mission 0 first. SetMissionByIndex at the end then switches to
        // SP_Info's active mission number, which carries over between campaigns;
        // SelectCampaignButtonSetup selects mission 0 before switching campaigns for that reason.
        SetCampaign(info.GetCampaign(index));
        info.SetActiveCampaignNum(index);


        //UPDATE THE AVAILABLE CAMPAIGN BUTTONS, CHANGE THE COLOR OF THE SELECTED BUTTON


        foreach (SelectCampaignButtonSetup button in FindObjectsOfType (typeof(SelectCampaignButtonSetup)))
        {
            // The selected button is always recolored. Other buttons that are already disabled
            // keep their disabled color.
            if(button.campaignIndex == index)
            {
                button.GetComponent<ButtonColorHelper>().TurnSelectedColor();
            }
            else if(!button.GetComponent<ButtonColorHelper>().IsDisabled())
            {
                button.GetComponent<ButtonColorHelper>().TurnUnselectedColor();
            }

        }


        SetMissionByIndex(info.GetActiveMissionNum());
  

    }

    private void SetCampaign(Campaign C)
    {

        activeCampaign = C;


        SetCampaignTitle(C.GetName());
        SetMissionList(C.GetCampaignPanelPath());
        SetMission(C.GetMission(0));

		// -1 is the no-record marker. The "F" format prints fixed-point with the culture's default
		// number of decimals.
		if (C.GetBestFuel () != -1)
        {
			CampaignBestFuel.text = C.GetBestFuel().ToString("F") + " U";
		} else {
			CampaignBestFuel.text = "--- U";
		}
		
        if (C.GetBestTime() != -1)
        {
			CampaignBestTime.text = C.GetBestTime ().ToString ("F") + " s";
		} else {
			CampaignBestTime.text = "--- s";
		}

    }
    
    private void SetCampaignTitle(string title)
    {
        CampaignName_Te.text = title;
    }

    public Campaign GetActiveCampaign()
    {
        return activeCampaign;
    }

    public Mission GetActiveMission()
    {
        return activeMission;
    }

    private void SetMissionList(string panelPath)
    {
        ScrollRect scroller = MissionListPanel_GO.GetComponent<ScrollRect>();

        // DESTROY THE SCROLLER'S LEVELPANEL CHILD IF IT EXISTS...
        if(scroller.content != null)
        {
            // Destroy takes effect only at the end of the frame, so FindObjectsOfType later in
            // this frame can still return the old panel's buttons.
            Destroy(scroller.content.gameObject);
        }

        GameObject levelPanel = (GameObject) Instantiate(Resources.Load(panelPath));      // LOAD PANEL

        // ADD IT TO THE SCROLLER
        levelPanel.transform.SetParent(MissionListPanel_GO.transform, false);
        scroller.content = levelPanel.GetComponent<RectTransform>();

    }

    public void SetMissionByIndex(int index)
    {
        // The index is not checked against the campaign's mission count.
        SetMission(activeCampaign.GetMission(index));
        info.SetActiveMissionNum(index);


        //UPDATE THE AVAILABLE MISSION BUTTONS, CHANGE THE COLOR OF THE SELECTED BUTTON


        foreach (SelectMissionButtonSetup button in FindObjectsOfType (typeof(SelectMissionButtonSetup)))
        {
            if(button.missionIndex == index)
            {
                button.GetComponent<ButtonColorHelper>().TurnSelectedColor();
            }
            else if(!button.GetComponent<ButtonColorHelper>().IsDisabled())
            {
                button.GetComponent<ButtonColorHelper>().TurnUnselectedColor();
            }
        }
    }

    private void SetMission(Mission M)
    {
        activeMission = M;

        SetLevelTitle(M.GetMissionName());

		// This must follow the assignment above, because it reads activeMission.
		UpdateBestTimeFuel ();

    }

    private void SetLevelTitle(string title)
    {
        if (MissionName_Te != null)
        {
            MissionName_Te.text = title;
        }
    }

    public void LaunchLevel()
    {
        Application.LoadLevel(activeMission.GetLevelPath());
    }


	private void UpdateBestTimeFuel()
	{
		float value;
		// Each Text field is optional; a missing one is skipped.
		if (MissionBestFuel != null)
        {
            value = activeMission.GetBestFuel();

            if (value == -1f)
            {
                MissionBestFuel.text = "--- u";
            }
            else
            {
                MissionBestFuel.text = value.ToString("F") + " u";
            }
		}

        if (MissionBestTime != null)
        {
            value = activeMission.GetBestTime();

            if (value == -1f)
            {
			    MissionBestTime.text = "--- s";
		    }
            else
            {
                MissionBestTime.text = value.ToString("F") + " s";
            }
		}
	}


}
