/// <summary>
/// Serializable mission entry. The full constructor sets all six fields, while the short one sets
/// only values and energyPoint, leaving the strings null and cheatValues 0.
/// </summary>
[System.Serializable]
public class MissionData {

    public string collectibles;
    public int values;
    public int cheatValues;
    public int energyPoint;
    public string requiredRank;
    public string unlockRank;
    

    public MissionData(string collectibles,int values, int cheatValues, int energyPoint, string requiredRank, string unlockRank)
    {
        this.collectibles = collectibles;
        this.values = values;
        this.cheatValues =cheatValues;
        this.requiredRank = requiredRank;
        this.unlockRank = unlockRank;
        this.energyPoint=energyPoint;
    }

    public MissionData(int values,int energyPoint)
    {
        this.values=values;
        this.energyPoint=energyPoint;
    }
}
