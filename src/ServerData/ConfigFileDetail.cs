/*
 * Holds an int APK version plus bucket, analytics and game name strings as public fields. The
 * constructor copies them as given.
 */
namespace ServerData
{
	public class ConfigFileDetail {
		
		public int apkVersion;
		
		public string bucketID;
		
		public string flurryID;
		
		public string gameName;
		
		public ConfigFileDetail(int apkVersion, string bucketID, string flurryID, string gameName) {
			this.apkVersion = apkVersion;
			this.bucketID = bucketID;
			this.flurryID = flurryID;
			this.gameName = gameName;
		}
			
	}
}
