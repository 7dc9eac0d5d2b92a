/*
 * Checks that the best score set through Global.SOLVALORST survives a quit and relaunch, and that
 * the getter returns 0 once either its encrypted "_E" copy or its plain stored int is changed.
 */
using UnityEngine;
using Xunit;

public class SavedDataTests
{
	[Fact]
	public void SecureBestScoreReadsBackAndAnEditedCopyReadsAsTheDefault()
	{
		Launch.Fresh();
		Launch.Do("wait 12");
		Global.SOLVALORST = 57;
		Launch.Do("quit");
		Launch.Relaunch();
		Launch.Do("wait 12");
		Assert.Equal(57, Global.SOLVALORST);

		PlayerPrefs.SetString("SOLVALORST_E", AESEncryption.EncryptInt(58));
		Assert.Equal(0, Global.SOLVALORST);

		Global.SOLVALORST = 57;
		PlayerPrefs.SetInt("SOLVALORST", PlayerPrefs.GetInt("SOLVALORST") + 1);
		Assert.Equal(0, Global.SOLVALORST);
	}
}
