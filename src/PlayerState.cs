/*
 * Enumerates the player's animation states: three idles, blocks, a jump, directional hits with
 * loop and return-to-idle phases, and a fireball hit.
 */
using UnityEngine;

public enum PlayerState {
	IDLE_1,
	IDLE_2,
	IDLE_3,
	LEFT_BLOCK,
	RIGHT_BLOCK,
	JUMP,
	RIGHT_UP_HIT,
	RIGHT_UP_HIT_LOOP,
	RIGHT_HIT_TO_IDLE,
	LEFT_UP_HIT,
	LEFT_UP_HIT_LOOP,
	LEFT_HIT_TO_IDLE,
	DOWN_HIT,
	DOWN_HIT_LOOP,
	DOWN_HIT_TO_IDLE,
	JUMP_BLOCK,
	FIRE_BALL_HIT
}
