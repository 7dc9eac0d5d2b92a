/*
 * Drives the game through the Launch harness's text commands and checks how launches obtain the
 * server configuration: how many log lines mention the document lookup, which scene and state are
 * reached, which files land in the data directory and which analytics key and user id are
 * recorded. Relaunch keeps the files and PlayerPrefs from the run before it, so the later tests
 * use it to edit the cache, backdate the saved day or change culture between launches.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Prime31;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void OnlineLaunchLoadsTheServerConfigAndReachesTheMap()
	{
		Launch.Fresh();
		string log = Launch.Logged("wait 12");
		string screen = Launch.Do("show");

		// The log is split into lines, so each line that mentions the lookup counts once; a fresh
		// online launch makes three.
		Assert.Equal(3, log.Split('\n').Count(l => l.Contains("FindDocumentById")));
		Assert.StartsWith("scene: LandscapeScene  state: LevelSelectionState", screen);
		Assert.Contains("MenuSystem.highScoreText[0]: \"0\"", screen);
		Assert.Contains("MenuSystem.lockImageGameObject[1]", screen);
		Assert.True(File.Exists(Path.Combine(Launch.dataDir, "ServerData.txt")));
		Assert.True(File.Exists(Path.Combine(Launch.dataDir, "ServerDataForAd.txt")));
		// The server copy puts this install in bucket "A", and the analytics session uses that
		// bucket's key, unlike the offline launch below.
		Assert.Equal("A", Global.bucketID);
		Assert.Equal("YOUR_FLURRY_API_KEY_A", FlurryAnalytics.sessions.Single());
		// Expected id: the lowercase hex MD5 of the device identifier's UTF-8 bytes, worked out
		// here apart from the game's own hashing.
		string hashed = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier))).ToLowerInvariant();
		Assert.Equal(hashed, FlurryAnalytics.userIds.Single());
	}

	[Fact]
	public void OfflineLaunchUsesTheBundledCopyAndThenTheCachedOne()
	{
		Launch.Fresh(online: false);
		string screen = Launch.Do("wait 12", "show");
		Assert.StartsWith("scene: LandscapeScene  state: LevelSelectionState", screen);
		Assert.Equal("YOUR_FLURRY_API_KEY", FlurryAnalytics.sessions.Single());

		// The cached copy is read back on the next launch: an edit to it is what the game sees.
		string cached = Path.Combine(Launch.dataDir, "ServerData.txt");
		File.WriteAllText(cached, File.ReadAllText(cached).Replace("\"YOUR_FLURRY_API_KEY\"", "\"CACHED_KEY\""));
		Launch.Do("quit");
		Launch.Relaunch(online: false);
		Assert.StartsWith("scene: LandscapeScene", Launch.Do("wait 12", "show"));
		Assert.Equal("CACHED_KEY", FlurryAnalytics.sessions.Single());
	}

	[Fact]
	public void StoredConfigThatIsAlreadyLoadedMakesNoRequest()
	{
		Launch.Fresh();
		Launch.Do("wait 12", "quit");
		// The server's ad set-up saves its day: the next fetch comes a day later.
		Assert.Equal(DateTime.Today, Convert.ToDateTime(PlayerPrefs.GetString("currentDay"), CultureInfo.InvariantCulture).Date);
		Launch.Relaunch();
		string log = Launch.Logged("wait 12");

		Assert.DoesNotContain("FindDocumentById", log);
		Assert.StartsWith("scene: LandscapeScene  state: LevelSelectionState", Launch.Do("show"));

		// Backdating the saved day by one makes the stored copy stale, so the next launch fetches
		// once more: exactly one lookup line.
		PlayerPrefs.SetString("currentDay", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
		Launch.Do("quit");
		Launch.Relaunch();
		Assert.Single(Launch.Logged("wait 12").Split('\n'), l => l.Contains("FindDocumentById"));
	}

	[Fact]
	public void SavedDatesReadBackAfterTheDeviceLanguageChanges()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// Values saved under ko-KR must still parse under en-US; a FormatException in the log
			// would show a culture-bound date.
			CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
			Launch.Fresh();
			Global.isEnergyEnabled = true;
			PlayerPrefs.SetInt("EnergyPoints", 2);
			PlayerPrefs.Save();
			Launch.Relaunch();
			Launch.Do("wait 12", "send MenuSystem OnCastleSelect 0", "wait 3", "quit");

			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Launch.Relaunch();
			Assert.DoesNotContain("FormatException", Launch.Logged("wait 12"));
			Assert.StartsWith("scene: LandscapeScene  state: LevelSelectionState", Launch.Do("show"));
		}
		finally
		{
			// CurrentCulture is process-wide, so it is put back even when an assertion fails.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ConnectionLostWhileLoadingShowsThePopupWhoseButtonLoadsAgain()
	{
		Launch.Fresh();
		// The network drops two seconds in, while loading; one second later the no-connection
		// popup is up, and loading stays in ParserScene.
		Launch.Do("wait 2", "net off", "wait 1");
		Assert.True(ServerDataHandler.instance.internetConnectionPopup.activeSelf);
		Launch.Do("wait 12");
		Assert.StartsWith("scene: ParserScene", Launch.Do("show"));

		// With the network back, the popup's button starts the load again, which writes the cached
		// copy.
		Launch.Do("net on", "send ServerDataHandler OnClickNoInternetPopup", "wait 12");
		Assert.StartsWith("scene: LandscapeScene  state: LevelSelectionState", Launch.Do("show"));
		Assert.True(File.Exists(Path.Combine(Launch.dataDir, "ServerData.txt")));
	}
}
