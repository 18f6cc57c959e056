/*
 * Holds single-player progress as a table of 11 campaigns and loads saved progress into it. Awake
 * builds the table: campaign 0 has one mission and campaigns 1 to 10 have ten each. Awake then
 * calls Load, which overwrites those defaults from a binary file in the persistent data folder.
 * The active campaign and mission indices select which mission MissionPass scores and which
 * mission ProceedToNextMission advances from; SP_Panel and the select buttons read and write them
 * through the getters and setters. MissionPass, ClearData and Save all end by writing the whole
 * table back. Save and Load walk the table in the same order, so any change to the table also
 * changes the file layout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class SP_Info : MonoBehaviour
{
    // SAVE | LOAD in PD
    const string SaveFileName = "/SP_Info_Ver0.dat";

    /// <summary>
    /// Indexed by campaign number. Index 0 is the single flight-test campaign that Save, Load and
    /// ClearData treat specially; indices 1 to 10 are the ten-mission campaigns.
    /// </summary>
    private Campaign [] campaignList;
    /// <summary>
    /// Upper bound for every loop over campaignList, and the end-of-game test in MissionPass and
    /// ProceedToNextMission. It must equal the array length allocated in Awake.
    /// </summary>
    private int numCampaigns;

    /// <summary>
    /// Both active indices start at 0 and are used as array and mission indices without range
    /// checks in MissionPass and ProceedToNextMission.
    /// </summary>
    private int activeCampaignNum;
    private int activeMissionNum;

    // SOUND EFFECTS
    public AudioClip MissionSuccessClip;
    public AudioClip MissionFailClip;

    /// <summary>
    /// Looked up in Start, so it is still null while Awake and Load run; SetActiveCampaignNum skips
    /// the song change while it is null.
    /// </summary>
    private Music MusicInstance;

    /// <summary>
    /// Plays the success and fail clips, so an AudioSource must sit on the same GameObject.
    /// </summary>
    private AudioSource my_AS;

    void Awake()
    {
        my_AS = GetComponent<AudioSource>();


        // The first argument of each Campaign below equals the number of DefineMission calls that
        // follow it: 1 for the flight test, 10 for the rest. Campaign 0 is the only one given true
        // as its last argument. The trailing -1f, -1f values match the -1 that ClearData writes
        // for best time and fuel and that MissionPass treats as no record yet.
        numCampaigns = 11;
        campaignList = new Campaign[numCampaigns];
        campaignList[0] = new Campaign(1,	    "Flight Test",        	"Prefabs/SP_Panels/C_1Ms",  true);
        campaignList[0].DefineMission(0,	"Flight Test",			"flight_test",	        true, -1f, -1f);


        campaignList[1] = new Campaign(10,	"Under the Radar",        "Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[1].DefineMission(0,	"Be Very Quiet...",		"C1_M0",	false, -1f, -1f);
        campaignList[1].DefineMission(1,	"Zig Zag",			"C1_M1",	false, -1f, -1f);
        campaignList[1].DefineMission(2,	"Fan Out",				"C1_M2",	false, -1f, -1f);
        campaignList[1].DefineMission(3,	"Long Way Around",		"C1_M3",	false, -1f, -1f);
        campaignList[1].DefineMission(4,	"Squeeze",				"C1_M4",	false, -1f, -1f);
        campaignList[1].DefineMission(5,	"Serpentine",			"C1_M5",	false, -1f, -1f);
        campaignList[1].DefineMission(6,	"Dog Leg",				"C1_M6",	false, -1f, -1f);
        campaignList[1].DefineMission(7,	"Fragmented",			"C1_M7",	false, -1f, -1f);
        campaignList[1].DefineMission(8,	"Tight Rope",			"C1_M8",	false, -1f, -1f);
        campaignList[1].DefineMission(9,	"Lost",					"C1_M9",	false, -1f, -1f);


        campaignList[2] = new Campaign(10,	"Quicksand",          	"Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[2].DefineMission(0,	"Bridge",		        "C2_M0",	false, -1f, -1f);
        campaignList[2].DefineMission(1,	"See-Saw",		        "C2_M1",	false, -1f, -1f);
        campaignList[2].DefineMission(2,	"Whirlpool",			"C2_M2",	false, -1f, -1f);
        campaignList[2].DefineMission(3,	"Errands",			    "C2_M3",	false, -1f, -1f);
        campaignList[2].DefineMission(4,	"Double Bridge",		"C2_M4",    false, -1f, -1f);
        campaignList[2].DefineMission(5,	"Triple Spin",			"C2_M5",    false, -1f, -1f);
        campaignList[2].DefineMission(6,	"Lost 2",				"C2_M6",    false, -1f, -1f);
        campaignList[2].DefineMission(7,	"Double Whirlpool",		"C2_M7",    false, -1f, -1f);
        campaignList[2].DefineMission(8,	"Short Hops",			"C2_M8",    false, -1f, -1f);
        campaignList[2].DefineMission(9,	"Eclipse",				"C2_M9",    false, -1f, -1f);


        campaignList[3] = new Campaign(10,	"Pulled Forward",     	"Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[3].DefineMission(0,	"Exploration",		    "C3_M0",	false, -1f, -1f);
        campaignList[3].DefineMission(1,	"Binary System",		"C3_M1",	false, -1f, -1f);
        campaignList[3].DefineMission(2,	"Orbital Gymnastics",   "C3_M2",	false, -1f, -1f);
        campaignList[3].DefineMission(3,	"Thread the Needle",    "C3_M3",	false, -1f, -1f);
        campaignList[3].DefineMission(4,	"Tighter Parameters",   "C3_M4",	false, -1f, -1f);
        campaignList[3].DefineMission(5,	"Bouncing Around",		"C3_M5",	false, -1f, -1f);
        campaignList[3].DefineMission(6,	"Tight Maneuvers",	    "C3_M6",    false, -1f, -1f);
        campaignList[3].DefineMission(7,	"Loop",			        "C3_M7",    false, -1f, -1f);
        campaignList[3].DefineMission(8,	"No Rest",			    "C3_M8",    false, -1f, -1f);
        campaignList[3].DefineMission(9,	"Planet Tour",		    "C3_M9",    false, -1f, -1f);


        campaignList[4] = new Campaign(10,	"Area Denial",        	"Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[4].DefineMission(0,	"Guns",				   "C4_M0",	    false, -1f, -1f);
        campaignList[4].DefineMission(1,	"Traffic",			   "C4_M1",	    false, -1f, -1f);
        campaignList[4].DefineMission(2,	"Cross Traffic",	   "C4_M2",	    false, -1f, -1f);
        campaignList[4].DefineMission(3,	"Dodge",			   "C4_M3",	    false, -1f, -1f);
        campaignList[4].DefineMission(4,	"Deflect",			   "C4_M4",	    false, -1f, -1f);
        campaignList[4].DefineMission(5,	"Cannon",			   "C4_M5",     false, -1f, -1f);
        campaignList[4].DefineMission(6,	"Sidestep",			   "C4_M6",     false, -1f, -1f);
        campaignList[4].DefineMission(7,	"Pipe",				   "C4_M7",     false, -1f, -1f);
        campaignList[4].DefineMission(8,	"Waterfall",		   "C4_M8",     false, -1f, -1f);
        campaignList[4].DefineMission(9,	"Pipes",			   "C4_M9",     false, -1f, -1f);



        campaignList[5] = new Campaign(10,	"Gunned Down",        	"Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[5].DefineMission(0,	"Outpost",		        "C5_M0",	false, -1f, -1f);
        campaignList[5].DefineMission(1,	"Line of Fire",		    "C5_M1",	false, -1f, -1f);
        campaignList[5].DefineMission(2,	"Firing Squad",			"C5_M2",	false, -1f, -1f);
        campaignList[5].DefineMission(3,	"Bonzo's Maneuver",		"C5_M3",	false, -1f, -1f);
        campaignList[5].DefineMission(4,	"Criss-Cross",			"C5_M4",    false, -1f, -1f);
        campaignList[5].DefineMission(5,	"Planet Lucy",			"C5_M5",    false, -1f, -1f);
        campaignList[5].DefineMission(6,	"Fortified Outpost",  	"C5_M6",    false, -1f, -1f);
        campaignList[5].DefineMission(7,	"Pincer",			 	"C5_M7",    false, -1f, -1f);
        campaignList[5].DefineMission(8,	"Bouncing Around 2.0",	"C5_M8",    false, -1f, -1f);
        campaignList[5].DefineMission(9,	"Fortified",			"C5_M9",    false, -1f, -1f);




        campaignList[6] = new Campaign(10,	"Fun and Games",      	"Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[6].DefineMission(0,	"Leg Pain",				"C6_M0",	false, -1f, -1f);
        campaignList[6].DefineMission(1,	"Horseshoe",			"C6_M1",	false, -1f, -1f);
        campaignList[6].DefineMission(2,	"Ship in a Bottle",		"C6_M2",	false, -1f, -1f);
        campaignList[6].DefineMission(3,	"Squeeze 2.0",			"C6_M3",	false, -1f, -1f);
        campaignList[6].DefineMission(4,	"The Wave",				"C6_M4",	false, -1f, -1f);
        campaignList[6].DefineMission(5,	"Valley",				"C6_M5",	false, -1f, -1f);
        campaignList[6].DefineMission(6,	"Invaders",			    "C6_M6",    false, -1f, -1f);
        campaignList[6].DefineMission(7,	"Ambush",				"C6_M7",    false, -1f, -1f);
        campaignList[6].DefineMission(8,	"Super Star",			"C6_M8",    false, -1f, -1f);
        campaignList[6].DefineMission(9,	"Drifter",			    "C6_M9",    false, -1f, -1f);



        campaignList[7] = new Campaign(10,	"Swatted",        		"Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[7].DefineMission(0,	"Gated",			"C7_M0",	false, -1f, -1f);
        campaignList[7].DefineMission(1,	"Vendetta",			"C7_M1",	false, -1f, -1f);
        campaignList[7].DefineMission(2,	"Squared",			"C7_M2",	false, -1f, -1f);
        campaignList[7].DefineMission(3,	"Hope",				"C7_M3",	false, -1f, -1f);
        campaignList[7].DefineMission(4,	"Blocked",			"C7_M4",	false, -1f, -1f);
        campaignList[7].DefineMission(5,	"Blocked 2.0",		"C7_M5",    false, -1f, -1f);
        campaignList[7].DefineMission(6,	"Worrisome",		"C7_M6",    false, -1f, -1f);
        campaignList[7].DefineMission(7,	"Drained",			"C7_M7",    false, -1f, -1f);
        campaignList[7].DefineMission(8,	"Wax On/Wax Off",	"C7_M8",    false, -1f, -1f);
        campaignList[7].DefineMission(9,	"Blender",			"C7_M9",    false, -1f, -1f);



        campaignList[8] = new Campaign(10,	"Fancy Tricks",        	"Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[8].DefineMission(0,	"Don't Move",		            "C8_M0",	false, -1f, -1f);
        campaignList[8].DefineMission(1,	"Gravity Cage",		            "C8_M1",	false, -1f, -1f);
        campaignList[8].DefineMission(2,	"On Track",			            "C8_M2",	false, -1f, -1f);
        campaignList[8].DefineMission(3,	"Alleyway",			            "C8_M3",	false, -1f, -1f);
        campaignList[8].DefineMission(4,	"The Floor is Lava",			"C8_M4",	false, -1f, -1f);
        campaignList[8].DefineMission(5,	"Boxed In",				        "C8_M5",	false, -1f, -1f);
        campaignList[8].DefineMission(6,	"Steady On",			        "C8_M6",    false, -1f, -1f);
        campaignList[8].DefineMission(7,	"Pandora",			            "C8_M7",    false, -1f, -1f);
        campaignList[8].DefineMission(8,	"Commute",			            "C8_M8",    false, -1f, -1f);
        campaignList[8].DefineMission(9,	"What a Mess",			        "C8_M9",    false, -1f, -1f);




        campaignList[9] = new Campaign(10,	"Obstructed",        	    "Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[9].DefineMission(0,	"Hook Up",			"C9_M0",	false, -1f, -1f);
        campaignList[9].DefineMission(1,	"Shadow",			"C9_M1",	false, -1f, -1f);
        campaignList[9].DefineMission(2,	"Bisection",		"C9_M2",	false, -1f, -1f);
        campaignList[9].DefineMission(3,	"Effervescent",		"C9_M3",	false, -1f, -1f);
        campaignList[9].DefineMission(4,	"Charge!",			"C9_M4",	false, -1f, -1f);
        campaignList[9].DefineMission(5,	"Refuel",			"C9_M5",    false, -1f, -1f);
        campaignList[9].DefineMission(6,	"Inconceivable",	"C9_M6",    false, -1f, -1f);
        campaignList[9].DefineMission(7,	"Plan of Attack",	"C9_M7",    false, -1f, -1f);
        campaignList[9].DefineMission(8,	"Blastoff",			"C9_M8",    false, -1f, -1f);
        campaignList[9].DefineMission(9,	"Crunch",			"C9_M9",    false, -1f, -1f);


        campaignList[10] = new Campaign(10,	"Close Calls",        	"Prefabs/SP_Panels/C_10Ms",	false);
        campaignList[10].DefineMission(0,	"Tight",			            "C10_M0",	false, -1f, -1f);
        campaignList[10].DefineMission(1,	"Fool's Maneuver",	            "C10_M1",	false, -1f, -1f);
        campaignList[10].DefineMission(2,	"Broken Spokes",				"C10_M2",	false, -1f, -1f);
        campaignList[10].DefineMission(3,	"Altitude Check",				"C10_M3",	false, -1f, -1f);
        campaignList[10].DefineMission(4,	"Sewer Level",		            "C10_M4",	false, -1f, -1f);
        campaignList[10].DefineMission(5,	"Lone Wolf",	                "C10_M5",	false, -1f, -1f);
        campaignList[10].DefineMission(6,	"Lone Sentinal",				"C10_M6",	false, -1f, -1f);
        campaignList[10].DefineMission(7,	"Funnel",			            "C10_M7",	false, -1f, -1f);
        campaignList[10].DefineMission(8,	"Planet Snake",		            "C10_M8",	false, -1f, -1f);
        campaignList[10].DefineMission(9,	"Final Flight",					"C10_M9",	false, -1f, -1f);



        // Runs only after the whole table exists, so saved unlock flags and bests replace the
        // defaults above. Adding, removing or reordering campaigns or missions shifts every field
        // that Load reads after that point.
        Load();
    }

	void Start()
	{
		// Until this runs, SetActiveCampaignNum changes the index but starts no song transition.
		MusicInstance = GameObject.FindWithTag("Music").GetComponent<Music>();
	}

	public void Save()
	{
		// File.Create replaces any earlier save. The layout is two floats for the single
		// flight-test mission, then for each campaign 1 to 10 one bool followed by a bool, float,
		// float per mission. That is 8 + 10 × (1 + 10 × 9) = 918 bytes. Campaign 0's unlock flags
		// are not written; they keep whatever Awake or ClearData set.
		FileStream file = File.Create (Application.persistentDataPath + SaveFileName);
		BinaryWriter writer = new BinaryWriter(file);

        // SAVE THE BEST TIME AND FUEL
        writer.Write(campaignList[ 0].GetMission(0).GetBestTime());
        writer.Write(campaignList[ 0].GetMission(0).GetBestFuel());

        // Starts at 1 because campaign 0 is written above without unlock flags.
        for(int c = 1; c < numCampaigns; c++)
        {
            // SAVE THE CAMPAIGN UNLOCKED
            writer.Write(campaignList[c].GetUnlocked());

            // SAVE THE MISSIONS UNLOCKED AND THE BEST TIME AND FUEL
            for(int m = 0; m < campaignList[c].GetNumMissions(); m++)
            {
                writer.Write(campaignList[c].GetMission(m).GetUnlocked());
                writer.Write(campaignList[c].GetMission(m).GetBestTime());
                writer.Write(campaignList[c].GetMission(m).GetBestFuel());
            }

        }

		// Flushing the writer pushes its output through the stream before the FileStream is
		// closed.
		writer.Flush();
		file.Close ();      
    }

	/// <summary>
	/// Reads fields in exactly the order Save writes them. A missing file leaves the defaults from
	/// Awake. A shorter file than the current table expects makes the reader throw partway through;
	/// the file is closed even then.
	/// </summary>
	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + SaveFileName))
		{
			// Each read below must match the type and position of the corresponding Write in Save:
			// two floats first, then bool, float, float per mission.
			FileStream file = File.Open (Application.persistentDataPath + SaveFileName, FileMode.Open);
			BinaryReader reader = new BinaryReader(file);
			try
			{
                // LOAD THE BEST TIME AND FUEL
                campaignList[0].GetMission(0).SetBestTime(       reader.ReadSingle()    );
                campaignList[0].GetMission(0).SetBestFuel(      reader.ReadSingle()    );

                // Mirrors Save's loop from campaign 1, so a table change in Awake must keep both
                // loops in step.
                for(int c = 1; c < numCampaigns; c++)
                {
                    // LOAD THE CAMPAIGN UNLOCKED
                    campaignList[c].SetUnlocked(  reader.ReadBoolean()  );

                    // LOAD THE MISSIONS UNLOCKED AND THE BEST TIME AND FUEL
                    for(int m = 0; m < campaignList[c].GetNumMissions(); m++)
                    {
                        campaignList[c].GetMission(m).SetUnlocked(    reader.ReadBoolean()    );
                        campaignList[c].GetMission(m).SetBestTime(    reader.ReadSingle()    );
                        campaignList[c].GetMission(m).SetBestFuel(   reader.ReadSingle()    );
                    }

                }
			}
			finally
			{
            file.Close();
			}
		}
    }

    /// <summary>
    /// Computes the mission after the active one and loads its scene. For example, campaign 3
    /// mission 9 gives campaign 4 mission 0, and the single flight-test mission gives campaign 1
    /// mission 0. Unlock flags are not checked here, and nothing is saved.
    /// </summary>
    public void ProceedToNextMission()
    {

        int cNum;
        int mNum;

        // (1) COMPUTE THE CAMPAIGN AND MISSION NUMBERS
        // (2) SET ACTIVE NUMBERS TO THESE
        // (3) LOAD THE NEXT LEVEL

        if(campaignList[activeCampaignNum].GetNumMissions() == activeMissionNum+1)  // IF THIS IS THE LAST MISSION IN THE CAMPAIGN...
        {
            // After the last mission of campaign 10, cNum becomes 11, which equals numCampaigns,
            // so the win screen is loaded instead.
            cNum =  activeCampaignNum+1;
            mNum = 0;
        }
        else   // IF THIS IS NOT THE LAST MISSION
        {
            cNum = activeCampaignNum;
            mNum = activeMissionNum+1;
        }


        // CHECK IF WE'VE PASSED THE GAME BEATING MISSION
        if(cNum >= numCampaigns)
        {
            // The active indices are left unchanged on this path.
            Application.LoadLevel("Win_Screen");
        }
        else
        {
            // The indices are stored before the load so the next scene sees the new mission.
            // SetActiveCampaignNum also asks Music to transition to that campaign's song.
            SetActiveCampaignNum(cNum);
            SetActiveMissionNum(mNum);
            Application.LoadLevel(campaignList[activeCampaignNum].GetMission(activeMissionNum).GetLevelPath());
        }

    }



    /// <summary>
    /// Resets progress to a fresh profile, refreshes the open menu if it can, and saves. The active
    /// indices return to campaign 0, mission 0.
    /// </summary>
    public void ClearData()
    {
        // TURN OFF *ALL* UNLOCKS AND BEST TIMES EXCEPT THE FIRST TUTORIAL MISSION!

        // CAMPAIGN 1 HAS A SLIGHTLY SPECIAL CASE, JUST FOR THE FIRST TUTORIAL MISSIONS:

        campaignList[0].SetUnlocked(true);                              // LEFT SET TO JUST TRUE TO KEEP THE PLAYER FROM HAVING TO SCROLL
        // The flight-test mission stays unlocked; only its bests are cleared. Its unlock flag is
        // not part of the save file, so this value is not persisted by Save.
        campaignList[0].GetMission(0).SetUnlocked(true);
        campaignList[0].GetMission(0).SetBestTime(-1f);
        campaignList[0].GetMission(0).SetBestFuel(-1f);



        // ALL OTHER CAMPAIGNS:
        for(int c = 1; c < numCampaigns; c++)
        {
            // TURN OFF THE CAMPAIGN UNLOCKED
            campaignList[c].SetUnlocked(false);

            // TURN OFF ALL THE MISSIONS UNLOCKED AND RESET THE BEST TIME AND FUEL
            for(int m = 0; m < campaignList[c].GetNumMissions(); m++)
            {
                campaignList[c].GetMission(m).SetUnlocked(false);
                campaignList[c].GetMission(m).SetBestTime(-1f);
                campaignList[c].GetMission(m).SetBestFuel(-1f);
            }
        }


        // SET ACTIVE MISSION AND CAMPAIGN TO THE FIRST
        SetActiveCampaignNum(0);
        SetActiveMissionNum(0);

        // The panel refresh only happens when an SP_Panel component is found on the tagged object.
        SP_Panel spPanel = GameObject.FindWithTag("SP_Panel").GetComponent<SP_Panel>();
        if(spPanel != null)
        {
            // This re-selects campaign 0, which also resets mission selection through SP_Info's
            // active mission, now 0. The broadcast that follows reaches SelectCampaignButtonSetup
            // on the panel and its children; buttons for campaigns other than 0 lose their click
            // listeners and turn grey without being recreated.
            spPanel.SetCampaignByIndex(0);

            // CALL "DISABLE" SINCE THE BUTTONS ARE ALREADY CREATED!
            spPanel.BroadcastMessage("DisableDueToPDDelete");
        }
        
        

        // SUBMIT THE SAVE
        Save();
    }
    
    public int GetNumCampaigns()
    {
        return numCampaigns;
    }

    /// <summary>
    /// cNum must be 0 to numCampaigns − 1, or the array access throws.
    /// </summary>
    public bool CampaignIsUnlocked(int cNum)
    {
        return campaignList[cNum].GetUnlocked();
    }

    public bool MissionIsUnlocked(int cNum, int mNum)
    {
        return campaignList[cNum].GetMission(mNum).GetUnlocked();
    }

    public Campaign GetCampaign(int index)
    {
        return campaignList[index];
    }

    /// <summary>
    /// SongTransition is requested on every call, even when the index does not change. That
    /// includes the calls from ProceedToNextMission and SP_Panel.SetCampaignByIndex.
    /// </summary>
    public void SetActiveCampaignNum(int index)
    {
        activeCampaignNum = index;

        if( MusicInstance != null)
        {
            MusicInstance.SongTransition(index);
		}

    }

    public int GetActiveCampaignNum()
    {
        return activeCampaignNum;
    }

    /// <summary>
    /// The value is not checked against the active campaign's mission count, so callers must keep
    /// it in range.
    /// </summary>
    public void SetActiveMissionNum(int index)
    {
        activeMissionNum = index;
    }

    public int GetActiveMissionNum()
    {
        return activeMissionNum;
    }


    // CALL THIS IF THE PLAYER SUCCESSFULLY COMPLETES THE LEVEL
    public void MissionPass(float time)
    {


        // (1) GET THE FINAL FUEL AMOUNT
        // (2) CHECK IF TIME IS A BETTER TIME, ADJUST BEST TIME
        // (3) CHECK IF FUEL IS A BETTER FUEL, ADJUST BEST FUEL
        // 
        // (4) COMPUTE THE CAMPAIGN AND MISSION NUMBERS
        // (5) UNLOCK CAMPAIGN AND MISSION


        int cNum;
        // Both results go into the mission that the active indices point at. The active indices
        // themselves are not advanced here; ProceedToNextMission recomputes the same next mission.
        int mNum;

        // The fuel figure is read from the Rocket on the object tagged Ship, at the moment the
        // pass is reported.
        float finalFuel = GameObject.FindWithTag("Ship").GetComponent<Rocket>().GetTotalFuelTimer();


        // CHECK IF WE NEED TO UPDATE OUR BEST TIME/FUEL


        if(campaignList[activeCampaignNum].GetMission(activeMissionNum).GetBestTime() == -1f
           || campaignList[activeCampaignNum].GetMission(activeMissionNum).GetBestTime() > time)
        {
            // A lower time counts as better; -1 means no record yet. For example, with a best of
            // 42.5, a pass in 40.1 stores 40.1, while a pass in 45 keeps 42.5.
            campaignList[activeCampaignNum].GetMission(activeMissionNum).SetBestTime(time);
        }

        // Fuel uses the same rule: a smaller reading from GetTotalFuelTimer replaces the record,
        // and -1 means none yet.
        if(campaignList[activeCampaignNum].GetMission(activeMissionNum).GetBestFuel() == -1f
           || campaignList[activeCampaignNum].GetMission(activeMissionNum).GetBestFuel() > finalFuel)
        {
            campaignList[activeCampaignNum].GetMission(activeMissionNum).SetBestFuel(finalFuel);
        }




        // COMPUTE THE NEW CAMPAIGN AND MISSION NUMBERS
        if(campaignList[activeCampaignNum].GetNumMissions() == activeMissionNum+1)  // IF THIS IS THE LAST MISSION IN THE CAMPAIGN...
        {

            // CHECK IF WE'RE AT THE END OF THE GAME...
            if(activeCampaignNum == numCampaigns - 1)
            {
                // Passing the last mission of the last campaign (campaign 10, mission 9) wraps to
                // campaign 0 mission 0. That only re-unlocks the flight test, so no new campaign
                // is unlocked.
                cNum =  0;
                mNum = 0;
            }
            else
            {
                // For example, after the single flight-test mission, campaign 1 is unlocked
                // together with its mission 0.
                cNum =  activeCampaignNum+1;
                mNum = 0;

                // SINCE THIS IS THE LAST MISSION, UNLOCK THE NEW CAMPAIGN
                campaignList[cNum].SetUnlocked(true);
            }
        }
        else   // IF THIS IS NOT THE LAST MISSION
        {
            cNum = activeCampaignNum;
            // For example, passing campaign 2 mission 4 unlocks campaign 2 mission 5. Bests and
            // unlocks are all written by the single Save below.
            mNum = activeMissionNum+1;
        }

        

        // UNLOCK THE NEW MISSION
        campaignList[cNum].GetMission(mNum).SetUnlocked(true);



		// PLAY SUCCESS AUDIO
		my_AS.PlayOneShot(MissionSuccessClip);
		

        // SAVE ALL THE RESULTS
        Save();
    }


    // CALL THIS IF THE PLAYER FAILS THE LEVEL
    public void MissionFail()
    {
		// PLAY FAIL AUDIO
		my_AS.PlayOneShot(MissionFailClip);

	}

}
