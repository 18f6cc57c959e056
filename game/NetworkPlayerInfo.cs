/*
 * Holds one player's username and ship number; Server stores these keyed by NetworkPlayer string.
 */
using UnityEngine;

public class NetworkPlayerInfo 
{
	string Username;
	int shipNum;

	public NetworkPlayerInfo (string un, int sn)
	{
		Username = un;
		shipNum = sn;
	}

	public void SetUsername (string un)
	{
		Username = un;
	}

	public string GetUsername ()
	{
		return Username;
	}

	public void SetShipNum (int sn)
	{
		shipNum = sn;
	}
	
	public int GetShipNum ()
	{
		return shipNum;
	}
}
