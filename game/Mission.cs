/*
 * Holds the data for one single-player mission: its name, level path, unlocked flag, best time and
 * best fuel. Getters and setters pass values through without checks; the pause menu treats a best
 * of -1 as no record.
 */
using UnityEngine;

public class Mission{
	//Mission Properties
	private string MissionName;
    private string LevelPath;
    private bool Unlocked;
	private float BestTime;
	private float BestFuel;
	
	public Mission(string MN, string LP,bool U, float BT, float BF){
		MissionName = MN;
		LevelPath = LP;
		Unlocked = U;
		BestTime = BT;
		BestFuel = BF;
	}
	public void SetBestTime(float t)
	{
		BestTime = t;
	}
	public float GetBestTime()
	{
		return BestTime;
	}
	public void SetBestFuel(float f)
	{
		BestFuel = f;
	}
	public float GetBestFuel()
	{
		return BestFuel;
	}
	public string GetMissionName()
	{
		return MissionName;
	}
    public string GetLevelPath()
    {
        return LevelPath;
    }
    public bool GetUnlocked()
    {
        return Unlocked;
    }
    public void SetUnlocked(bool u) {
        Unlocked = u;
    }
}
