/*
 * Per-level stats record; PandaDataRead deserializes a list of these from JSON, one entry per
 * level.
 */
using UnityEngine;

public class PandaData  {
    public int Level;
    public string Name;
    public int Recommend;
    public int RebackEnergy;
    public int CombineCount ;
    public int OclockReWardMin ;
    public int OclockReWardMax;
    public int BombooMin;
    public int BombooMax;
    public string TipOfCongrations;
}
