/// <summary>
/// Each value is the index of its clip in SoundManager.audioClips, so the clip array must follow
/// these numbers (33 clips). Slots 3 to 5 hold the cheer clips, 6 to 9 the enemy death clips and
/// 11 to 14 the game over clips, which SoundManager picks from at random; no other member may
/// take those slots.
/// </summary>
public enum SoundState {
	MENU_BG = 0,
	UI_BTN = 1,
	PLAY_BTN = 2,
	CHEER = 3,		//3 to 5
	ENEMY_DEATH = 6,	//6 to 9
	IN_GAME_BG = 10,
	GAME_OVER = 11,	//11 to 14
	GAME_OVER_LOOP = 15,
	JUMP = 16,
	SHIELD_BTN = 17,
	SHIELD_BLOCK = 18,
	THROW_SINGLE_SPEAR = 19,
	THROW_TWO_SPEAR = 20,
	DRAGON_SPIT = 21,
	DRAGON_MOAN = 22,
	DRAGON_ROAR = 23,
	DRAGON_WINGS_FLAP = 24,
	BOMB_FALL = 25,
	BOMB_BLAST_HERO = 26,
	BOMB_BLAST_ENEMY = 27,
	HERO_BURN = 28,
	DISABLE_BTN = 29,
	HEART_ADD = 30,
	REVIVE = 31,
	HIGH_SCORE = 32
}
