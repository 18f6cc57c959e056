/*
 * Fills a single-player pause or results menu from the SP_Info object with the campaign and
 * mission titles, best fuel and time, and a random taunt. Each button first restores normal time
 * scale, then goes to the next mission, begins the mission, reloads the current scene or returns
 * to the main menu. OnEnable refreshes the best values each time the menu appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPauseMenu : MonoBehaviour {
	
	public Text CampaignTitle;
	public Text MissionTitle;
	public Text BestFuel;
	public Text BestTime;
	public Text EggOn_T;
	public GameObject LevelDescPanel_GO;
    public Button NextMission_Button;
    public Button BeginMission_Button;
	public Button Retry_Button;
	public Button Quit_Button;

    /// <summary>
    /// Looked up by tag; OnEnable can run before Start, so UpdateBestTimeFuel also fetches it when
    /// still null.
    /// </summary>
    private SP_Info SPInfo;

    // Use this for initialization
    void Start() {
        SPInfo = GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>();

        // For example, active campaign 2 gives "C2: " followed by that campaign's name; the
        // mission title is built the same way with "M".
        CampaignTitle.text = "C" + SPInfo.GetActiveCampaignNum() + ": " + SPInfo.GetCampaign(SPInfo.GetActiveCampaignNum()).GetName();
        MissionTitle.text = "M" + SPInfo.GetActiveMissionNum() + ": " + SPInfo.GetCampaign(SPInfo.GetActiveCampaignNum()).GetMission(SPInfo.GetActiveMissionNum()).GetMissionName();

        UpdateBestTimeFuel();

        // Each optional element is null-checked, so a menu prefab without it still works.
        if (EggOn_T != null) {
	        EggOn_T.text = RandomEggOnText();
	    }

        if (NextMission_Button != null) {
            NextMission_Button.onClick.AddListener(() =>
            {
                // Resetting the time scale before leaving keeps the next mission or scene from
                // inheriting a paused or slowed clock.
                Time.timeScale = 1.0f;
                SPInfo.ProceedToNextMission();
            });
        }

        if (BeginMission_Button != null) {
            BeginMission_Button.onClick.AddListener(() =>
            {
                Time.timeScale = 1.0f;
                // Requires a LevelMenus component on the parent object.
                transform.parent.GetComponent<LevelMenus>().BeginMission();
            });
        }

        if (Retry_Button != null) {
            Retry_Button.onClick.AddListener(() =>
            {
                Time.timeScale = 1.0f;
                // Retry reloads whichever scene is currently loaded, by name.
                Application.LoadLevel(Application.loadedLevelName);
            });
            Retry_Button.transform.SetParent(transform);
        }

        if (Quit_Button != null) {
            Quit_Button.onClick.AddListener(() =>
            {
				Time.timeScale = 1.0f;
				Application.LoadLevel("main_menu");
            });
            Quit_Button.transform.SetParent(transform);
        }
    }

    void OnEnable() {
        UpdateBestTimeFuel();
    }

    // Update is called once per frame
    void Update() {

    }

    private void UpdateBestTimeFuel()
    {
        if(SPInfo == null)
        {
            SPInfo = GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>();
        }
        float thisBest = SPInfo.GetCampaign(SPInfo.GetActiveCampaignNum()).GetMission(SPInfo.GetActiveMissionNum()).GetBestFuel();
        // A value of -1 marks a mission with no recorded best, which is shown as dashes; otherwise
        // a best of 12.5 shows as "12.50 u" under the usual two-decimal "F" format.
        if (thisBest == -1)
        {
            BestFuel.text = "--- u";
        }
        else
        {
            BestFuel.text = thisBest.ToString("F") + " u";
        }
        thisBest = SPInfo.GetCampaign(SPInfo.GetActiveCampaignNum()).GetMission(SPInfo.GetActiveMissionNum()).GetBestTime();
        if (thisBest == -1)
        {
            BestTime.text = "--- s";
        }
        else
        {
            BestTime.text = thisBest.ToString("F") + " s";
        }
    }
	
	private string RandomEggOnText() {
		float currFuel = SPInfo.GetCampaign(SPInfo.GetActiveCampaignNum()).GetMission(SPInfo.GetActiveMissionNum()).GetBestFuel();
		float currTime = SPInfo.GetCampaign(SPInfo.GetActiveCampaignNum()).GetMission(SPInfo.GetActiveMissionNum()).GetBestTime();
		
		int numberOfChoices = 5;
        // With integers, Random.Range excludes its upper bound, so 1 to 5 are equally likely and
        // the default case is never reached.
        switch( Random.Range(1, numberOfChoices + 1) ) {
            case 1:
                return "...but is that the\nbest you can do?";
            case 2:
                // For example, a best fuel of 42.00 gives the suggestion 32.00; the time line
                // works the same way with one second less.
                return currFuel.ToString("F") + " fuel units?\nWhy not " + (currFuel - 10.0f).ToString("F") + "?";
            case 3:
                return currTime.ToString("F") + " seconds?\nWhy not " + (currTime - 1.0f).ToString("F") + "?";
            case 4:
                return "That's an impressive time,\nbut are you really happy with it?";
            case 5:
                return "Space warming isn't going\nto solve itself!\nCan you win with less fuel?";
            default:
                return "...but is that the\nbest you can do?";
        }
	}
}
