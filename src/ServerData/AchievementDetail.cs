/*
 * Pairs an achievement number with its unlock value; the constructor only copies both into public
 * fields.
 */
namespace ServerData
{
	public class AchievementDetail {
		
		public int achievementNo;
		
		public int achievementValue;
		
		public AchievementDetail(int achievementNo, int achievementValue) {
			this.achievementNo = achievementNo;
			this.achievementValue = achievementValue;
		}
			
	}
}
