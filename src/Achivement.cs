/*
 * Names the achievements a player can earn: waves survived, score reached, high score beaten,
 * deaths, spears deflected or jumped, soldiers killed, fireballs deflected, dragons slain and
 * bombs deflected.
 */
using UnityEngine;

public enum Achivement {
	Survive_the_first_wave, //wave 1
	Survive_the_second_wave,
	Survive_five_waves, 
	Survive_ten_waves,
	Survive_fifteen_waves,
	Reach_a_score_of_20, //20
	Reach_a_score_of_50,//50
	Reach_a_score_of_100,//100
	Beat_your_high_score_10_times,//10 High score
	Die_50_times,
	Die_250_times, 
	Die_500_times,
	Deflect_50_spears,
	Deflect_100_spears,
	Deflect_250_spears,
	Jump_over_100_spears,
	Jump_over_500_spears,
	Kill_100_soldiers,
	Kill_1000_soldiers,
	Deflect_5_fireballs,
	Slay_a_dragon,
	Slay_5_dragons,
	Deflect_50_bombs,
	Survive_50_waves
}
