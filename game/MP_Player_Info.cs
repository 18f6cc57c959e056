/*
 * Bundles a NetworkPlayer, its NetworkPlayerInfo and an integer ping value into one record.
 */
using UnityEngine;

internal struct MP_Player_Info {
    public NetworkPlayer np;
    public NetworkPlayerInfo npi;
    public int AvgPing;
}
