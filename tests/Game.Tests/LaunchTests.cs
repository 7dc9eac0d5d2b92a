using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void OnlineLaunchLoadsTheServerConfigAndReachesTheMap()
	{
		Launch.Fresh();
		string screen = Launch.Do("wait 12", "show");

		Assert.StartsWith("scene: LandscapeScene  state: LevelSelectionState", screen);
		Assert.True(File.Exists(Path.Combine(Launch.dataDir, "ServerData.txt")));
		Assert.True(File.Exists(Path.Combine(Launch.dataDir, "ServerDataForAd.txt")));
		Assert.Equal("A", Global.bucketID);
		Assert.Equal("YOUR_FLURRY_API_KEY_A", FlurryAnalytics.sessions.Single());
	}
}
