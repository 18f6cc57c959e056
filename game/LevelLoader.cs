/*
 * Holds the chosen multiplayer level index across scene loads and changes it through RPCs:
 * increment and decrement wrap around, and out-of-range set values are ignored. Two parallel
 * switches map the index to a display name and a scene name, so they must be edited together.
 * LoadLevel pauses sending on group 0 and the message queue, takes a new level prefix and loads
 * the scene, and OnLevelWasLoaded turns messaging back on.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
    /// <summary>
    /// Kept within 0 to NumLevels - 1 by the three setters.
    /// </summary>
    private int LevelNum = 0;
    /// <summary>
    /// Must match the number of cases in both name switches.
    /// </summary>
    private int NumLevels = 10;
    private int lastLevelPrefix = 0;
	
	// Use this for initialization
	void Start () {
        // Survives scene changes, so LevelNum and the last prefix persist across every load.
        DontDestroyOnLoad(this);
        // Its own RPCs go on group 1, which keeps sending while group 0 is switched off during a
        // load.
        networkView.group = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    #region server only
    [RPC]
    public void SetLevel(int newLevel) {
        // For example, SetLevel(10) or SetLevel(-1) leaves LevelNum unchanged.
        if (newLevel >= 0 && newLevel < NumLevels) {
            LevelNum = newLevel;
        }
    }
    [RPC]
    public void SetLevelInc() {
        LevelNum++;
        // For example, from 9 it becomes 10 and wraps to 0.
        if (LevelNum >= NumLevels) {
            LevelNum = 0;
        }
    }
    [RPC]
    public void SetLevelDec() {
        LevelNum--;
        // For example, from 0 it becomes -1 and wraps to 9.
        if (LevelNum < 0) {
            LevelNum = NumLevels - 1;
        }
    }
    public string GetLevelName() {
        switch (LevelNum) {
            case 0:
                return "Sumo";
            case 1:
                return "Arena";
            case 2:
                return "Blastoff";
            case 3:
                return "Lonely Planets";
            case 4:
                return "Trapped";
            case 5:
                return "Claustrophobia";
            case 6:
                return "Rat Race";
            case 7:
                return "King of the Ditch";
            case 8:
                return "Pillars";
            case 9:
                return "Binary System";
            // Reached only if LevelNum is out of range; it falls back to the name for index 0.
            default:
                return "Sumo";
        }
    }
	#endregion
    #region client only
    private string GetLevelLoadName()
    {
        switch (LevelNum) {
            case 0:
                return "mp_sumo";
            case 1:
                return "mp_arena";
            case 2:
                return "mp_blastoff";
            case 3:
                return "mp_lonely_planets";
            case 4:
                return "mp_trapped";
            case 5:
                return "mp_claustrophobia";
            case 6:
                return "mp_rat_race";
            case 7:
                return "mp_king_of_the_ditch";
            case 8:
                return "mp_pillars";
            case 9:
                return "mp_binary_system";
            default:
                return "mp_sumo";
        }
    }
    private int GetLevelLoadNum()
    {
        return LevelNum;
    }
    #endregion
    #region Server rpc calls  
    [RPC]
    public void LoadLevel()
    {
        // Each load takes the next prefix, so messages left from the previous level are told apart.
        int prefix = lastLevelPrefix + 1;

        // Outgoing group 0 traffic and incoming message handling stay paused until
        // OnLevelWasLoaded, so nothing is handled against a scene that is being replaced.
        Network.SetSendingEnabled(0, false);
        Network.isMessageQueueRunning = false;

        Network.SetLevelPrefix(prefix);
        Application.LoadLevel(GetLevelLoadName());
        lastLevelPrefix = prefix;
    }

    /// <summary>
    /// LoadLevel is deferred until the end of the frame, so messages are turned back on only once
    /// the new scene exists.
    /// </summary>
    void OnLevelWasLoaded()
    {
        Network.isMessageQueueRunning = true;
        Network.SetSendingEnabled(0, true);
    }
    #endregion
}
