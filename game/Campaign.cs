/*
 * Holds a fixed-size array of missions plus a name, panel path and unlock flag, and sums each
 * mission's best time and fuel into campaign totals.
 */
using UnityEngine;

public class Campaign {
	Mission[] Missions;
	int NumMissions;
	string CampaignPanelPath;
	string CampaignName;
	bool Unlocked;

	public Campaign(int numMs, string CName, string CPanelPath, bool u){
		NumMissions = numMs;
		CampaignName = CName;
		Missions = new Mission[numMs];
		CampaignPanelPath = CPanelPath;
		Unlocked = u;
	}

	public void SetUnlocked(bool u){
		Unlocked = u;}

	public bool GetUnlocked(){
		return Unlocked;}

	/// <summary>
	/// Index must be below the count given to the constructor; an existing entry at that index is
	/// replaced.
	/// </summary>
	public void DefineMission(int index, string MName, string LevelPath, bool Passed, float BestTime, float BestFuel){
		Missions[index] = new Mission(MName, LevelPath, Passed, BestTime, BestFuel);
	}

	public string GetCampaignPanelPath(){
		return CampaignPanelPath;}

	/// <summary>
	/// Example: times 12.5 and 30 give 42.5; any mission at -1, or a total of exactly 0, gives -1.
	/// Every slot must be filled through DefineMission first, or the loop hits a null entry.
	/// </summary>
	public float GetBestTime(){ //-1 means not every mission has a recorded time yet
		float total = 0f;
		foreach (Mission m in Missions) {
			if (m.GetBestTime() == -1f){ return -1f;}
			total += m.GetBestTime();
		}
		if (total == 0f){ return -1f;}
		return total;
	}

	public float GetBestFuel(){ //-1 means not every mission has a recorded fuel use yet
		float total = 0f;
		foreach (Mission m in Missions) {
			if (m.GetBestFuel() == -1f){ return -1f;}
			total += m.GetBestFuel();
		}
		if (total == 0f){ return -1f;}
		return total;
	}

	public string GetName(){
		return CampaignName;}

	public int GetNumMissions(){
		return NumMissions;}

	public Mission GetMission(int index){
		return Missions[index];}
}
