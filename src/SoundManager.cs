/*
 * Routes every game sound through PlaySoundState, which maps a SoundState to a clip in audioClips
 * and to one of several AudioSources. Game over is chained: a random game-over clip plays first,
 * then after a delay Call_Death_Drama starts the death loop on its own source. The two interrupt
 * methods pause and resume the in-game source and the death-loop source separately.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first SoundManager to run Awake; a later instance leaves it unchanged.
	/// </summary>
	public static SoundManager instance;
	public AudioSource bgSoundSrc, tapSoundSrc, inGameSoundSrc, inGameDeathLoop;
	public AudioSource dragonSoundSrc, coinAddSoundSrc;
	/// <summary>
	/// Indexed by the int value of a SoundState, so clip order must follow the enum. CHEER,
	/// ENEMY_DEATH and GAME_OVER each use a run of consecutive slots starting at their own value.
	/// </summary>
	public AudioClip[] audioClips;

	// Use this for initialization
	void Awake () {
		if (instance == null) {
			instance = this;

		}
	}

	public void PlaySoundState(SoundState state){
		// With Global.sound off the call does nothing, so no clip plays and no death loop gets
		// scheduled.
		if (Global.sound) {
			switch (state) {
			case SoundState.MENU_BG:
				if (bgSoundSrc != null) {
					// Menu and in-game music share bgSoundSrc; the clip is swapped, and Play is
					// called only if the source is not already playing.
					bgSoundSrc.clip = audioClips [(int)SoundState.MENU_BG];
					if (!bgSoundSrc.isPlaying) {
						bgSoundSrc.Play ();
					}
				}
				break;
			case SoundState.UI_BTN:
				tapSoundSrc.PlayOneShot (audioClips [(int)SoundState.UI_BTN]);
				break;
			case SoundState.PLAY_BTN:
				tapSoundSrc.PlayOneShot (audioClips [(int)SoundState.PLAY_BTN]);
				break;
		
			case SoundState.REVIVE:
				inGameSoundSrc.PlayOneShot(audioClips[(int)SoundState.REVIVE]);
				break;

			case SoundState.HIGH_SCORE:
				inGameSoundSrc.PlayOneShot(audioClips[(int)SoundState.HIGH_SCORE]);
				break;
			case SoundState.CHEER:
				// Picks one of three cheer clips at indices 3 to 5, e.g. offset 2 gives index 5.
				int cheerOffset = Random.Range(0, 3);
				inGameSoundSrc.PlayOneShot(audioClips[cheerOffset + (int)SoundState.CHEER]);
				break;
			case SoundState.ENEMY_DEATH:
				// Four variants, at offsets 0 to 3 from ENEMY_DEATH's slot.
				int deathOffset = Random.Range(0, 4);
				inGameSoundSrc.PlayOneShot(audioClips[deathOffset + (int)SoundState.ENEMY_DEATH]);
				break;
			case SoundState.IN_GAME_BG:
				if (bgSoundSrc != null) {
					bgSoundSrc.clip = audioClips [(int)SoundState.IN_GAME_BG];
					if (!bgSoundSrc.isPlaying) {
						bgSoundSrc.Play ();
					}
				}
				break;
			case SoundState.GAME_OVER:	
				int gameOverOffset = Random.Range(0, 4);
				inGameSoundSrc.PlayOneShot(audioClips[gameOverOffset + (int)SoundState.GAME_OVER]);
				// The delay always uses the clip in GAME_OVER's own slot, whichever variant
				// played; offset 2 still waits the length of the offset 0 clip.
				Invoke ("Call_Death_Drama", audioClips [(int)SoundState.GAME_OVER].length);
				break;
			case SoundState.GAME_OVER_LOOP:	
				inGameDeathLoop.clip = audioClips[(int)SoundState.GAME_OVER_LOOP];
				inGameDeathLoop.PlayScheduled (audioClips [(int)SoundState.GAME_OVER].length);
				break;
			case SoundState.JUMP:	
				tapSoundSrc.PlayOneShot (audioClips [(int)SoundState.JUMP]);
				break;
			case SoundState.SHIELD_BTN:
				tapSoundSrc.PlayOneShot (audioClips [(int)SoundState.SHIELD_BTN]);
				break;
			case SoundState.SHIELD_BLOCK:
				// Stopping first cuts whatever this source is playing, so the block sound does not
				// overlap it.
				inGameSoundSrc.Stop ();
				inGameSoundSrc.PlayOneShot (audioClips [(int)SoundState.SHIELD_BLOCK]);
				break;
			case SoundState.THROW_SINGLE_SPEAR:
				inGameSoundSrc.PlayOneShot (audioClips [(int)SoundState.THROW_SINGLE_SPEAR]);
				break;
			case SoundState.THROW_TWO_SPEAR:
				inGameSoundSrc.PlayOneShot (audioClips [(int)SoundState.THROW_TWO_SPEAR]);
				break;
			case SoundState.DRAGON_SPIT:
				dragonSoundSrc.PlayOneShot (audioClips [(int)SoundState.DRAGON_SPIT]);
				break;
			case SoundState.DRAGON_MOAN:
				dragonSoundSrc.PlayOneShot (audioClips [(int)SoundState.DRAGON_MOAN]);
				break;
			case SoundState.DRAGON_ROAR:
				dragonSoundSrc.PlayOneShot (audioClips [(int)SoundState.DRAGON_ROAR]);
				break;
			case SoundState.DRAGON_WINGS_FLAP:
				dragonSoundSrc.PlayOneShot (audioClips [(int)SoundState.DRAGON_WINGS_FLAP]);
				break;
			case SoundState.BOMB_FALL:
				inGameSoundSrc.PlayOneShot (audioClips [(int)SoundState.BOMB_FALL]);
				break;
			case SoundState.BOMB_BLAST_HERO:
				inGameSoundSrc.PlayOneShot (audioClips [(int)SoundState.BOMB_BLAST_HERO]);
				break;
			case SoundState.BOMB_BLAST_ENEMY:
				inGameSoundSrc.PlayOneShot (audioClips [(int)SoundState.BOMB_BLAST_ENEMY]);
				break;
			case SoundState.HERO_BURN:
				dragonSoundSrc.PlayOneShot (audioClips [(int)SoundState.HERO_BURN]);
				break;
			case SoundState.DISABLE_BTN:
				inGameSoundSrc.PlayOneShot (audioClips [(int)SoundState.DISABLE_BTN]);
				break;
			case SoundState.HEART_ADD:
				coinAddSoundSrc.PlayOneShot (audioClips [(int)SoundState.HEART_ADD]);
				break;			
			}
		}
	}

	void Call_Death_Drama(){
		PlaySoundState (SoundState.GAME_OVER_LOOP);
	}

	/// <summary>
	/// Not gated by Global.sound; pausing touches the source only while it is playing, while
	/// UnPause is always sent.
	/// </summary>
	public void InGameSoundInterrupt(bool isPause){
		if (isPause) {
			if(inGameSoundSrc.isPlaying){
				inGameSoundSrc.Pause();
			}
		} else {
			inGameSoundSrc.UnPause();
		}
	}

	/// <summary>
	/// Unlike InGameSoundInterrupt, this does nothing when Global.sound is off.
	/// </summary>
	public void DeathSoundInterrupt(bool isPause){
		if (Global.sound) {
			if (isPause) {
				inGameDeathLoop.Pause ();
			} else {
				inGameDeathLoop.UnPause ();
			}
		}
	}
}
