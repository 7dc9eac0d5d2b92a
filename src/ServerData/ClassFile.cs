/*
 * Declares three plain data holders for settings read from server data: a mission, a location
 * unlock rule, and dragon spawn and health values. Each constructor only copies its arguments into
 * the public fields of matching names, with no checks, so any value given, null or negative, is
 * kept as is.
 */
namespace ServerData
{
    public class MissionDetail
    {
        public int missionNo;
        public string missionLocation;
        public int missionValue;
        public string reqRank;
        public string unlockRank;
        public MissionDetail(int missionNo, string missionLocation, int missionValue, string reqRank, string unlockRank )
        {
            this.missionNo = missionNo;
            this.missionLocation = missionLocation;
            this.missionValue = missionValue;
            this.reqRank = reqRank;
            this.unlockRank = unlockRank;
        }

    }

    public class LocationUnlockDetail
    {
        public int locationNo;
        public string locationName;
        public int highScoreReq;
        public int iapID;
        public LocationUnlockDetail(int locationNo, string locationName, int highScoreReq, int iapID)
        {
            this.locationNo = locationNo;
            this.locationName = locationName;
            this.highScoreReq = highScoreReq;
            this.iapID = iapID;
        }

    }
    public class DragonDetail
    {
        public int dragonCount;
        public int dragonBaseHP;
        public int dragonIncrementHP;
        public int dragonMaxHP;
        public int dragonSpawnInterval;
        /// <summary>
        /// Arguments follow the field order: count, base HP, HP increment, maximum HP, then spawn
        /// interval, all integers.
        /// </summary>
        public DragonDetail(int dragonCount, int dragonBaseHP, int dragonIncrementHP, int dragonMaxHP, int dragonSpawnInterval)
        {
            this.dragonCount = dragonCount;
            this.dragonBaseHP = dragonBaseHP;
            this.dragonIncrementHP = dragonIncrementHP;
            this.dragonMaxHP = dragonMaxHP;
            this.dragonSpawnInterval = dragonSpawnInterval;
        }
    }
}
