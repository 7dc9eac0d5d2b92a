/*
 * Drives the game through the test host's command strings to check the fight end to end: choosing
 * a location, each attack and how it is beaten or lands, waves, tutorials, pause, death with the
 * revive offer, the death menu and ads. Fight starts a new install with a fixed random seed,
 * tutorial flags and saved best scores, then enters a location and returns the fighter to idle.
 * Beat reads the AI handler's flags and answers whatever is pending with the matching animation
 * events, key and contacts, then reopens input. BeatUntil repeats Beat up to a cap, and Die waits
 * for a throwable attack and lets it hit. Each test calls Fight or Launch.Fresh first, which
 * resets the game's static state, so no test depends on another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight, driven as the host drives it: animation events are `send`s to ThrowSpear, EnableButton and
/// RestartGame_n_PlayDeathAnim, contacts are `touch`es, the fighter's return to idle is a `state`.
/// </summary>
public class FightTests
{
	/// <summary>
	/// Read again on every use, because a retry replaces the handler instance (the death-menu test
	/// checks it with NotSame), so a cached reference would go stale.
	/// </summary>
	static AIHandler AI => AIHandler.instance;

	/// <summary>A new install with the given tutorials still due and best scores, in the fight at that location.</summary>
	static void Fight(int level, bool tutorial = false, int spearFearBest = 0, int cannonKaboomBest = 0)
	{
		// With a fixed seed, the sequence of attack picks is the same on every run, so the counted
		// and ordered picks asserted below do not change between runs.
		UnityEngine.Random.InitState(7);
		Launch.Fresh();
		// The chained assignment gives all three tutorial flags the same value. It comes after
		// Launch.Fresh, whose static reset would otherwise wipe it, and before the first wait, so
		// the flags are in place while the game loads.
		Global.isTutorial = Global.isTutorialForBomb = Global.isTutorialForDragon = tutorial;
		// Lets startup run through to the location map; the other tests wait the same 12 seconds
		// before selecting a location.
		Launch.Do("wait 12");
		// Index 0 holds the 'Spear Fear' best and index 1 the 'Cannon Kaboom' best, matching the
		// unlock texts checked below.
		Global.levelHighestScore[0] = spearFearBest;
		Global.levelHighestScore[1] = cannonKaboomBest;
		// The thresholds mirror the unlock texts: a best of 50 opens location 1 and a best of 100
		// opens location 2, so Fight(2, 50, 100) can enter the dragon location.
		Global.levelsUnlocked[0] = spearFearBest >= 50;
		Global.levelsUnlocked[1] = cannonKaboomBest >= 100;
		Global.SaveLevelHighScore();
		Global.SaveUnlockedLevels();
		// The first test shows the game is not started right after the selection but is after 4 s;
		// the state command then gives the fighter the return to idle that an animation would.
		Launch.Do("send MenuSystem OnCastleSelect " + level, "wait 4", "state Fighter FIGHTER IDLE");
	}

	/// <summary>Plays whatever comes next the right way: waits out wave breaks, settles the dragon, beats the attack.</summary>
	static void Beat()
	{
		// The order of checks matters: a wave break, a dragon moving in and a dragon recoiling
		// each come before the attack number, which may still hold the previous attack. A wait of
		// 3.1 s is just past the break, as the wave test shows.
		if (AI.wait_For_Wave) { Launch.Do("wait 3.1"); return; }
		// A dragon moving in from either side is settled by its hovering event, and nothing else
		// is played in this round.
		if (AI.moveDragon && (AI.spawnLeft || AI.spawnRight)) { Launch.Do("send ThrowSpear PlayHoveringAnim"); return; }
		if (AI.dragonDamaging) { Launch.Do("send ThrowSpear DamageAnimEnd"); return; }
		// Each case fires the thrower's event, waits 0.3 s for the projectile, presses the
		// answering key, then reports contacts in order: first with the shield or the jumping
		// player, then with the enemy it is sent back to. The cases are 0 and 1 for tower spears
		// blocked right and left, 2 for a chariot spear jumped, 3 and 4 for bombs returned by a
		// jump block, and 5 for a fireball reflected at the dragon.
		switch (AI.currentAINumber)
		{
			case 0: Launch.Do("send ThrowSpear Throw_Spear_Now", "wait 0.3", "key RightArrow", "touch TowerRightArrow RightShield", "touch TowerRightArrow TowerRight"); break;
			case 1: Launch.Do("send ThrowSpear Throw_Spear_Now", "wait 0.3", "key LeftArrow", "touch TowerLeftArrow LeftShield", "touch TowerLeftArrow TowerLeft"); break;
			case 2: Launch.Do("send ThrowSpear Throw_Spear_Now", "wait 0.3", "key Space", "touch ChariotLeftArrow ChariotRight"); break;
			case 3: Launch.Do("send ThrowSpear ThrowBomb", "wait 0.3", "key Space", "touch TowerRightBomb RightShield", "touch TowerRightBomb TowerRight"); break;
			case 4: Launch.Do("send ThrowSpear ThrowBomb", "wait 0.3", "key Space", "touch TowerLeftBomb LeftShield", "touch TowerLeftBomb TowerLeft"); break;
			case 5:
				Launch.Do("send ThrowSpear Throw_FireBall", "wait 0.3", "key Space", "touch FireBall RightShield", "touch FireBall Dragon");
				// When health reaches 0, the dragon's exit events run, with 1 s between leaving
				// and Stay. The recoil end is sent either way; it is the same event Beat uses
				// above for a pending recoil.
				if (AI.dragonHealth == 0)
					Launch.Do("send ThrowSpear PlayDragonExitAnim", "send ThrowSpear DragonGoing", "wait 1", "send ThrowSpear Stay");
				Launch.Do("send ThrowSpear DamageAnimEnd");
				break;
		}
		// Reopens input as the answer animation's event would. Without it the next key is refused,
		// as InputWaitsForTheAnimationAndForItsButton shows.
		Launch.Do("send EnableButton Enable_Button_Flag");
	}

	/// <summary>
	/// The condition is checked before each Beat, so nothing is played if it already holds. The cap
	/// of 500 rounds turns a game that never gets there into a failed assert instead of a hang.
	/// </summary>
	static void BeatUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
			Beat();
		Assert.True(done());
	}

	/// <summary>
	/// Both arrays are indexed by currentAINumber, 0 to 5, in the same order as Beat's cases: the
	/// event that throws and the object that flies.
	/// </summary>
	static readonly string[] Thrower = { "Throw_Spear_Now", "Throw_Spear_Now", "Throw_Spear_Now", "ThrowBomb", "ThrowBomb", "Throw_FireBall" };
	static readonly string[] Projectile = { "TowerRightArrow", "TowerLeftArrow", "ChariotLeftArrow", "TowerRightBomb", "TowerLeftBomb", "FireBall" };

	/// <summary>Lets the next attack hit the player.</summary>
	static void Die()
	{
		// Waits until an attack is ready to throw and nothing else is pending, because Beat would
		// handle a pending break or dragon event instead of the throw.
		BeatUntil(() => !AI.wait_For_Wave && AI.isShoot && !(AI.moveDragon && (AI.spawnLeft || AI.spawnRight)) && !AI.dragonDamaging);
		// No key is pressed and the contact is with Fighter, so the attack lands; the 2 s wait
		// gives the death time to reach its menu before the tests read the state.
		Launch.Do("send ThrowSpear " + Thrower[AI.currentAINumber], "wait 0.3", "touch " + Projectile[AI.currentAINumber] + " Fighter", "wait 2");
	}

	static StateID State => MenuSystem.instance.CurrentStateID;

	// ---- 1. picking a location ----

	[Fact]
	public void PickingAnOpenLocationLoadsTheFightWhoseButtonStartsPlay()
	{
		Launch.Fresh();
		// show returns the screen description, which starts with the scene and state names and
		// lists what is visible, here the mission popup.
		string screen = Launch.Do("wait 12", "send MenuSystem OnCastleSelect 0", "show");

		Assert.StartsWith("scene: LandscapeScene  state: InGameMenuState", screen);
		Assert.Contains("MenuSystem.currentMissionPopup", screen);
		Assert.False(AIHandler.isGameStart);
		Launch.Do("wait 4");
		Assert.True(AIHandler.isGameStart);
		Assert.All(AI.InGameButtons, b => Assert.True(b.gameObject.activeSelf));
		Assert.False(MissionMenuState.instance.currentMissionPopup.activeSelf);
	}

	[Fact]
	public void LockedLocationsOpenTheirInfoPopupInstead()
	{
		Launch.Fresh();
		// With a fresh install nothing is unlocked, so selecting location 1 keeps the map and
		// opens the info popup instead of a fight.
		Launch.Do("wait 12", "send MenuSystem OnCastleSelect 1");
		LevelSelection map = MenuSystem.instance.GetComponent<LevelSelection>();

		Assert.Equal(StateID.LevelSelectionState, State);
		Assert.True(map.levelInfoPopup.activeSelf);
		Assert.Equal("Score 50 in 'Spear Fear'\nto unlock", map.levelInfoText.text);
		// Location 2 fills a separate pre-unlock text, naming the location that must be unlocked
		// first.
		Launch.Do("send MenuSystem OnCastleSelect 2");
		Assert.Equal("Unlock 'Cannon Kaboom' first\nto reveal this location", map.levelInfoTextPreUnlock.text);
	}

	// ---- 2. spears ----

	[Fact]
	public void ABlockedSpearKillsItsThrowerAndAnUnblockedOneThePlayer()
	{
		Fight(0);
		BeatUntil(() => AI.isShoot && AI.currentAINumber == 0);
		// The counters are taken before the block, so each assert below checks a rise of exactly
		// one, or of two for a chariot jump.
		int score = Global.currentScore, kills = AI.Enemies_Killed_in_curr_wave, deflects = Global.deflectCounter;
		Launch.Do("send ThrowSpear Throw_Spear_Now", "key RightArrow", "touch TowerRightArrow RightShield", "touch TowerRightArrow TowerRight");

		Assert.Contains("Right_Block", AI.playerAnimator.triggers);
		Assert.Equal(score + 1, Global.currentScore);
		Assert.Equal(kills + 1, AI.Enemies_Killed_in_curr_wave);
		Assert.Equal(deflects + 1, Global.deflectCounter);
		// Input is reopened before looking for the left spear; the Beats inside BeatUntil reopen
		// it as well.
		Launch.Do("send EnableButton Enable_Button_Flag");
		// The !wait_For_Wave guard skips an attack number left over during a wave break.
		BeatUntil(() => AI.isShoot && AI.currentAINumber == 1 && !AI.wait_For_Wave);
		Launch.Do("send ThrowSpear Throw_Spear_Now", "touch TowerLeftArrow Fighter");
		Assert.True(AI.isPlayerDie);
		Assert.Equal("Left_Spear", AIHandler.DeathType);
		Assert.Contains("LeftHitPart1", AI.playerAnimator.triggers);
	}

	[Fact]
	public void InputWaitsForTheAnimationAndForItsButton()
	{
		Fight(0);
		Launch.Do("key LeftArrow");
		Assert.Equal(PlayerState.LEFT_BLOCK, Global.currentAnimState);
		Launch.Do("key RightArrow");		// refused until the block's animation event reopens input
		Assert.NotEqual(PlayerState.RIGHT_BLOCK, Global.currentAnimState);
		Launch.Do("send EnableButton Enable_Button_Flag", "key RightArrow");
		Assert.Equal(PlayerState.RIGHT_BLOCK, Global.currentAnimState);
		Launch.Do("send EnableButton Enable_Button_Flag");
		// Button 2 is the one Space answers, the same index the tutorial's hand uses for the
		// chariot jump.
		AI.InGameButtons[2].enabled = false;
		Launch.Do("key Space");				// a disabled button's key does nothing
		Assert.NotEqual(PlayerState.JUMP, Global.currentAnimState);
	}

	// ---- 3. chariots ----

	[Fact]
	public void JumpingTheChariotSpearsScoresTwoAndBeingHitKills()
	{
		Fight(0);
		BeatUntil(() => AI.isShoot && AI.currentAINumber == 2);
		int score = Global.currentScore, jumps = Global.jumpOverCounter;
		// A jumped chariot spear raises the score by 2, against 1 for a blocked tower spear in the
		// spear test.
		Launch.Do("send ThrowSpear Throw_Spear_Now", "key Space", "touch ChariotRightArrow ChariotLeft");

		Assert.Contains("Jump", AI.playerAnimator.triggers);
		Assert.Equal(score + 2, Global.currentScore);
		Assert.Equal(jumps + 1, Global.jumpOverCounter);
		Launch.Do("send EnableButton Enable_Button_Flag");
		BeatUntil(() => AI.isShoot && AI.currentAINumber == 2 && !AI.wait_For_Wave);
		Launch.Do("send ThrowSpear Throw_Spear_Now", "touch ChariotLeftArrow Fighter");
		Assert.Equal("Bottom_Spear", AIHandler.DeathType);
	}

	// ---- 4. bombs ----

	[Fact]
	public void AJumpBlockSendsTheBombBackAndAMissedBombKills()
	{
		// Location 1 only opens with a best of 50 in location 0.
		Fight(1, spearFearBest: 50);
		BeatUntil(() => AI.isShoot && AI.currentAINumber == 3);
		int score = Global.currentScore, deflects = Global.bombDeflectCounter;
		Launch.Do("send ThrowSpear ThrowBomb", "key Space", "touch TowerRightBomb RightShield");

		Assert.Contains("Jump_Block", AI.playerAnimator.triggers);
		// The jump block sends the bomb back: its animator speed becomes the bomb speed negated.
		Assert.Equal(-AI.bombSpeed, AI.bomb_RT_Animator.floats["BombSpeed"]);
		// The tower contact is sent after the speed check, and the score and counter are checked
		// after it.
		Launch.Do("touch TowerRightBomb TowerRight");
		Assert.Equal(score + 1, Global.currentScore);
		Assert.Equal(deflects + 1, Global.bombDeflectCounter);
		Launch.Do("send EnableButton Enable_Button_Flag");
		BeatUntil(() => AI.isShoot && AI.currentAINumber == 4 && !AI.wait_For_Wave);
		// The 1 s wait gives the blast overlay time to show.
		Launch.Do("send ThrowSpear ThrowBomb", "touch TowerLeftBomb Fighter", "wait 1");
		Assert.Equal("Left_Bomb", AIHandler.DeathType);
		Assert.True(AI.blastImpactBG2.activeSelf);
	}

	[Fact]
	public void AttacksComeFromTheLocationsSetAndNoTowerBombsTwiceInARow()
	{
		Fight(1, spearFearBest: 50);
		var picks = new System.Collections.Generic.List<int>();
		// After each pick is recorded, Beat answers it so the run goes on; wave breaks are skipped
		// by the guard, so only real picks are counted.
		for (int i = 0; i < 40; i++)
		{
			BeatUntil(() => AI.isShoot && !AI.wait_For_Wave);
			picks.Add(AI.currentAINumber);
			Beat();
		}
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, picks.Distinct().OrderBy(n => n));
		// Zip pairs each pick with the next one. A pair with the same number 3 or 4 would be a
		// tower bombing twice in a row; spear picks may repeat.
		Assert.DoesNotContain(picks.Zip(picks.Skip(1)), p => p.First >= 3 && p.First == p.Second);
	}

	// ---- 5. the dragon ----

	[Fact]
	public void TheDragonComesAfterFourWavesAndReflectedFireballsSlayIt()
	{
		Fight(2, spearFearBest: 50, cannonKaboomBest: 100);
		BeatUntil(() => AI.spawnDragon);
		// An in-game wave counter of 5 when the dragon spawns means it comes after four waves.
		Assert.Equal(5, AI.inGameWaveCounter);
		Assert.Equal(7, AI.dragonHealth);
		Assert.True(AI.dragon.activeSelf && AI.dragonHealthBar.parent.gameObject.activeSelf);

		BeatUntil(() => AI.isShoot && AI.currentAINumber == 5 && !AI.moveDragon && !AI.dragonDamaging);
		Launch.Do("send ThrowSpear Throw_FireBall", "key Space", "touch FireBall RightShield", "touch FireBall Dragon");
		Assert.Equal(6, AI.dragonHealth);
		// The bar's x scale follows health over 7: after one hit it is 6/7, about 0.857, compared
		// to 4 decimal places.
		Assert.Equal(1f - 1f / 7, AI.dragonHealthBar.localScale.x, 4);
		Assert.Contains("Damage", AI.dragonAnimator.triggers);
		Assert.Equal(1, Global.fireballDeflectCounter);

		// Beat keeps reflecting fireballs and, at zero health, runs the exit events until the kill
		// is counted.
		BeatUntil(() => Global.dragonKilledCounter == 1);
		Assert.Contains("Defeated", AI.dragonAnimator.triggers);
		Assert.False(AI.dragon.activeSelf);
		Assert.False(AI.spawnDragon);
	}

	[Fact]
	public void AFireballThatHitsBurnsThePlayer()
	{
		Fight(2, spearFearBest: 50, cannonKaboomBest: 100);
		BeatUntil(() => AI.isShoot && AI.currentAINumber == 5 && !AI.moveDragon && !AI.dragonDamaging);
		Launch.Do("send ThrowSpear Throw_FireBall", "touch FireBall Fighter", "wait 1");

		Assert.Equal("Dragon", AIHandler.DeathType);
		Assert.Contains("Burn_Player", AI.playerAnimator.triggers);
		Assert.True(AI.blastImpactBG3.activeSelf);
		// The overlay fades once a revive video has played.
		WatchVideoState.instance.ReviveAfterVideo();
		// After the revive is called directly, 2 s lets the overlay's alpha fall to 0 or below.
		Launch.Do("wait 2");
		Assert.True(AI.blastImpactBG3.GetComponent<SpriteRenderer>().color.a <= 0f);
	}

	// ---- 6. waves ----

	[Fact]
	public void AWaveEndsAfterItsKillsAndTheNextIsFaster()
	{
		Fight(0);
		BeatUntil(() => AI.wait_For_Wave);
		Assert.Equal(1, Global.waveCounter);
		Assert.Equal("WAVE CLEARED", AI.waveTextHead.text);
		Assert.Equal("Get ready for the next wave", AI.waveTextSubHead.text);
		// Fight's default best is 0, so either banner text counts as having passed it.
		Assert.Contains(AI.HighScoreText.GetComponent<UnityEngine.UI.Text>().text, new[] { "NEW HIGH SCORE!", "HIGH SCORE BEATEN!" });

		Launch.Do("wait 3.1");
		// The end of the first break sets difficulty 1 and spear speed 2.1 and clears the heading.
		Assert.Equal(1, AI.difficulty_ID);
		Assert.Equal(2.1f, AI.spear_speed);
		Assert.Equal("", AI.waveTextHead.text);
		BeatUntil(() => Global.waveCounter == 4);
		// The heading carries rich-text colour tags, which are stripped before the text is
		// compared.
		Assert.Equal("SPEED UP!", AI.waveTextHead.text.Replace("<color=#E21212FF>", "").Replace("</color>", ""));
	}

	[Fact]
	public void NoBannerWhileTheBestIsNotBeaten()
	{
		// A best of 100 is not passed in the first wave, so the banner text stays empty.
		Fight(0, spearFearBest: 100);
		BeatUntil(() => AI.wait_For_Wave);
		Assert.Equal("", AI.HighScoreText.GetComponent<UnityEngine.UI.Text>().text);
	}

	// ---- 7. tutorials ----

	[Fact]
	public void TheFirstFightIsScriptedAndFreezesOnEachAttack()
	{
		Fight(0, tutorial: true);
		var order = new System.Collections.Generic.List<int>();
		for (int i = 0; i < 3; i++)
		{
			BeatUntil(() => AI.isShoot);
			order.Add(AI.currentAINumber);
			Launch.Do("send ThrowSpear Throw_Spear_Now", "wait 0.3");
			// Maps the attack to the hand and button: the left spear (1) uses 0, the right spear
			// (0) uses 1, and the chariot (2) uses 2.
			int hand = order[i] == 1 ? 0 : order[i] == 0 ? 1 : 2;
			Assert.True(AI.stopInTutorial);
			Assert.True(AI.handObject[hand].activeSelf);
			// While frozen, only the button for the required answer is enabled.
			Assert.Equal(new[] { hand }, Enumerable.Range(0, 3).Where(b => AI.InGameButtons[b].enabled));
			Launch.Do(order[i] == 2 ? "key Space" : order[i] == 0 ? "key RightArrow" : "key LeftArrow");
			Assert.NotEqual(0f, AIHandler.tutorialDuration);
			Assert.False(AI.stopInTutorial);
			Assert.False(AI.handObject[hand].activeSelf);
			Launch.Do(order[i] == 2 ? "touch ChariotLeftArrow ChariotRight" : order[i] == 0 ? "touch TowerRightArrow TowerRight" : "touch TowerLeftArrow TowerLeft", "send EnableButton Enable_Button_Flag");
		}
		// The scripted order is the chariot, then the right spear, then the left spear, whatever
		// the seed would pick.
		Assert.Equal(new[] { 2, 0, 1 }, order);
		Assert.Equal("OKAY", AI.waveTextHead.text);
		Assert.True(Global.isTutorial);
		// The tutorial flag stays set through "OKAY" and clears only after the following 3.1 s
		// break.
		Launch.Do("wait 3.1");
		Assert.False(Global.isTutorial);
	}

	[Fact]
	public void TheBombTutorialStopsTimeUntilTheJumpBlock()
	{
		Fight(1, tutorial: true, spearFearBest: 50);
		BeatUntil(() => AI.isShoot);
		Assert.Equal(3, AI.currentAINumber);
		Launch.Do("send ThrowSpear ThrowBomb", "wait 0.3");
		// The bomb tutorial stops time with a time scale of 0 while the hand points at the jump
		// button, and Space restores it to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AI.handObject[2].activeSelf);
		Launch.Do("key Space");
		Assert.Equal(1f, Time.timeScale);
		Launch.Do("touch TowerRightBomb RightShield", "touch TowerRightBomb TowerRight", "send EnableButton Enable_Button_Flag");
		BeatUntil(() => AI.isShoot);
		Assert.Equal(4, AI.currentAINumber);
		// After the scripted bombs 3 then 4, attack 4 is beaten, and the flag is off by the next
		// pick.
		Beat();
		BeatUntil(() => AI.isShoot);
		Assert.False(Global.isTutorialForBomb);
	}

	// ---- 8. pause ----

	[Fact]
	public void PauseAndResumeWithTheCountdown()
	{
		Fight(0);
		// The 5 s wait shows the pause holds, with time stopped, for longer than the countdown.
		Launch.Do("send MenuSystem OnClickPauseGame", "wait 5");
		Assert.Equal(StateID.PauseMenuState, State);
		Assert.Equal(0f, Time.timeScale);

		Launch.Do("send MenuSystem OnClickResumeButton");
		var shown = new System.Collections.Generic.List<string>();
		// Polls every 0.1 s for up to 6 s and records the label only when it changes, giving the
		// sequence 3, 2, 1, GO, then empty.
		for (int i = 0; i < 60 && AI.isGamePaused; i++)
		{
			Launch.Do("wait 0.1");
			if (shown.LastOrDefault() != AI.countdown_lable.text)
				shown.Add(AI.countdown_lable.text);
		}
		Assert.Equal(new[] { "3", "2", "1", "GO", "" }, shown);
		Assert.Equal(StateID.InGameMenuState, State);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheBackKeyAndLosingFocusPauseToo()
	{
		Fight(0);
		Launch.Do("key Escape");
		Assert.Equal(StateID.PauseMenuState, State);
		// A second Escape resumes; 5 s covers the countdown.
		Launch.Do("key Escape", "wait 5");
		Assert.Equal(StateID.InGameMenuState, State);
		Assert.False(AI.isGamePaused);
		// The host's pause and resume act like losing and regaining focus; the game stays paused
		// afterwards.
		Launch.Do("pause", "resume");
		Assert.Equal(StateID.PauseMenuState, State);
		Assert.True(Global.isGamePaused);
	}

	// ---- 9. death and revive ----

	[Fact]
	public void WatchingTheVideoRevivesWhereThePlayerFell()
	{
		Fight(0);
		// A score of 9 before the first death is what the offer test shows the revive offer needs.
		BeatUntil(() => Global.currentScore >= 9);
		int score = Global.currentScore;
		Die();
		Assert.Equal(StateID.WatchVideoState, State);

		Launch.Do("send MenuSystem OnClickWatchVideo");
		Assert.Equal(StateID.InGameMenuState, State);
		Assert.Equal(1, WatchVideoState.instance.numberOfReviveUsed);
		Assert.True(InputHandler.instance.particle.activeSelf);
		// The events that follow a revive, ResetGameplay and Disable_Particle_Effect, are sent by
		// hand, then 1.1 s lets play restart.
		Launch.Do("send RestartGame_n_PlayDeathAnim ResetGameplay", "send RestartGame_n_PlayDeathAnim Disable_Particle_Effect", "wait 1.1");
		Assert.True(AIHandler.isGameStart);
		BeatUntil(() => Global.currentScore > score);
		Assert.Equal(StateID.InGameMenuState, State);
	}

	[Fact]
	public void NoThirdReviveInARun()
	{
		Fight(0);
		BeatUntil(() => Global.currentScore >= 9);
		// Two revives are used; the third death then goes straight to the death menu.
		for (int i = 0; i < 2; i++)
		{
			Die();
			Assert.Equal(StateID.WatchVideoState, State);
			Launch.Do("send MenuSystem OnClickWatchVideo", "send RestartGame_n_PlayDeathAnim ResetGameplay", "send RestartGame_n_PlayDeathAnim Disable_Particle_Effect", "wait 1.1");
		}
		Die();
		Assert.Equal(StateID.DeathMenuState, State);
	}

	[Fact]
	public void TheOfferNeedsTheScoreAndTheNetwork()
	{
		Fight(0);
		BeatUntil(() => Global.currentScore >= 5);			// 5 or 6: kills score 1 or 2
		Die();
		Assert.Equal(StateID.DeathMenuState, State);			// 9 needed on the first death

		// A retry needs 6 s and the idle state, as Fight does on entry.
		Launch.Do("send MenuSystem OnClickRetryButton", "wait 6", "state Fighter FIGHTER IDLE");
		BeatUntil(() => Global.currentScore >= 5);
		Die();
		Assert.Equal(StateID.WatchVideoState, State);			// 5 after that
		Launch.Do("send MenuSystem OnClickNoThanks");
		Assert.Equal(StateID.DeathMenuState, State);

		Launch.Do("send MenuSystem OnClickRetryButton", "wait 6", "state Fighter FIGHTER IDLE");
		BeatUntil(() => Global.currentScore >= 9);
		// The network is cut after the score is reached, so it is the only condition missing for
		// the offer.
		Application.internetReachability = NetworkReachability.NotReachable;
		Die();
		Assert.Equal(StateID.DeathMenuState, State);
	}

	// ---- 10. the death menu ----

	[Fact]
	public void TheDeathMenuShowsAndPostsTheScoreThenReplaysOrGoesBack()
	{
		Fight(0, spearFearBest: 3);
		BeatUntil(() => Global.currentScore >= 4);
		int score = Global.currentScore;
		// The extra 15 s adds play time toward the rate-us popup checked below.
		Launch.Do("wait 15");
		Die();
		Assert.Equal(score, Global.currentScore);

		Assert.Equal(StateID.DeathMenuState, State);
		// The score passes the best of 3, so both texts show it and the new-best badge is on.
		Assert.Equal("" + score, DeathMenuState.instance.scoreText.text);
		Assert.Equal("" + score, DeathMenuState.instance.bestScoreText.text);
		Assert.True(DeathMenuState.instance.newBestScore.activeSelf);
		Assert.Contains(Social.reportedScores, s => s.score == score);
		Assert.True(RateUs.instance.rateUsPopup.activeSelf);	// due after 30 s of play

		AIHandler old = AI;
		// A retry builds a new AIHandler and resets the score to 0.
		Launch.Do("send MenuSystem OnClickRetryButton", "wait 2");
		Assert.NotSame(old, AI);
		Assert.Equal(StateID.InGameMenuState, State);
		Assert.Equal(0, Global.currentScore);
		Die();
		// The back key closes the settings popup first and stays on the death menu.
		Launch.Do("send MenuSystem LevelSelection.OnSettingClick", "key Escape");
		Assert.False(MenuSystem.instance.GetComponent<LevelSelection>().settingPopup.activeSelf);
		Assert.Equal(StateID.DeathMenuState, State);
		Launch.Do("send MenuSystem OnClickGameOverHomeButton");
		Assert.Equal(StateID.LevelSelectionState, State);
	}

	[Fact]
	public void ReachingTheUnlockScoreShowsTheNewLocationOnTheMap()
	{
		Fight(0, spearFearBest: 45);
		// Starting from a best of 45, reaching 50 crosses the unlock threshold for location 1.
		BeatUntil(() => Global.currentScore >= 50);
		Die();
		// Declining the revive leads to the death menu, where the unlock text appears.
		Launch.Do("send MenuSystem OnClickNoThanks");
		Assert.Equal("CANNON KABOOM\nUNLOCKED", DeathMenuState.instance.levelUnlockText.text);

		Launch.Do("send MenuSystem OnClickGameOverHomeButton");
		Assert.True(DeathMenuState.instance.itemUnlockPopup.activeSelf);	// the mission's item first
		Launch.Do("send MenuSystem OnClickCollectiblePopup");
		if (!DeathMenuState.instance.levelUnlockPopup.activeSelf)
			Launch.Do("send MenuSystem OnClickCollectiblePopup");		// past the rank-up view
		Assert.False(DeathMenuState.instance.itemUnlockPopup.activeSelf);
		Assert.True(DeathMenuState.instance.levelUnlockPopup.activeSelf);
		Assert.True(Global.levelsUnlocked[0]);
	}

	[Fact]
	public void AnInterstitialComesOnTheSixthAttempt()
	{
		Fight(0);
		for (int attempt = 1; attempt < 6; attempt++)
		{
			Die();
			// The first five deaths each leave the counter equal to the attempt number.
			Assert.Equal(attempt, Global.deathCounterShowAd);
			Launch.Do("send MenuSystem OnClickRetryButton", "wait 6", "state Fighter FIGHTER IDLE");
		}
		Die();
		// The sixth death resets the counter to 0, and no interstitial is left available
		// afterwards.
		Assert.Equal(0, Global.deathCounterShowAd);
		Assert.False(VmaxAdManager.isInterstialAvailable);
	}
}
