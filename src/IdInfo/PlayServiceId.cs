/*
 * Holds fixed string identifiers on one static class: twenty-four for achievements and four for
 * leaderboards. They need no instance or setup, and callers read them directly by name.
 */
namespace IdInfo
{
	/// <summary>
	/// Because the members are const, their values are copied into each calling assembly at compile
	/// time, so changing one means rebuilding those callers.
	/// </summary>
	public static class PlayServiceId
	{
	    /// <summary>
	    /// Every constant's value is distinct, so no two names resolve to the same identifier.
	    /// </summary>
	    public const string achievement_dragon_hunter = "PLACEHOLDER_ACHIEVEMENT_DRAGON_HUNTER";
	    public const string achievement_one_man_army = "PLACEHOLDER_ACHIEVEMENT_ONE_MAN_ARMY";
	    public const string achievement_no_fear = "PLACEHOLDER_ACHIEVEMENT_NO_FEAR";
	    public const string achievement_might_of_god = "PLACEHOLDER_ACHIEVEMENT_MIGHT_OF_GOD";
	    public const string achievement_hell_boy = "PLACEHOLDER_ACHIEVEMENT_HELL_BOY";
	    public const string achievement_this_man_deserves_a_cookie = "PLACEHOLDER_ACHIEVEMENT_THIS_MAN_DESERVES_A_COOKIE";
	    /// <summary>
	    /// Leaderboard identifiers are mixed in with the achievement ones, so the name prefix, not
	    /// the position, tells the two kinds apart.
	    /// </summary>
	    public const string leaderboard_dragon_burp = "PLACEHOLDER_LEADERBOARD_DRAGON_BURP";
	    public const string achievement_it_begins = "PLACEHOLDER_ACHIEVEMENT_IT_BEGINS";
	    /// <summary>
	    /// The double underscore is part of the member name, so references must spell it that way,
	    /// while the value has a single underscore.
	    /// </summary>
	    public const string leaderboard_cannon_kaboom__top_chart = "PLACEHOLDER_LEADERBOARD_CANNON_KABOOM_TOP_CHART";
	    public const string achievement_beginner = "PLACEHOLDER_ACHIEVEMENT_BEGINNER";
	    public const string achievement_killkillkill = "PLACEHOLDER_ACHIEVEMENT_KILLKILLKILL";
	    public const string achievement_high_hops = "PLACEHOLDER_ACHIEVEMENT_HIGH_HOPS";
	    public const string achievement_not_bad = "PLACEHOLDER_ACHIEVEMENT_NOT_BAD";
	    public const string achievement_dragon_slayer = "PLACEHOLDER_ACHIEVEMENT_DRAGON_SLAYER";
	    public const string achievement_impossibru = "PLACEHOLDER_ACHIEVEMENT_IMPOSSIBRU";
	    public const string achievement_the_deflectionist = "PLACEHOLDER_ACHIEVEMENT_THE_DEFLECTIONIST";
	    public const string leaderboard_spear_fear__top_chart = "PLACEHOLDER_LEADERBOARD_SPEAR_FEAR_TOP_CHART";
	    public const string achievement_war_zone = "PLACEHOLDER_ACHIEVEMENT_WAR_ZONE";
	    public const string achievement_immortal = "PLACEHOLDER_ACHIEVEMENT_IMMORTAL";
	    public const string leaderboard_top_score = "PLACEHOLDER_LEADERBOARD_TOP_SCORE";
	    public const string achievement_impressive = "PLACEHOLDER_ACHIEVEMENT_IMPRESSIVE";
	    public const string achievement_siege_destroyer = "PLACEHOLDER_ACHIEVEMENT_SIEGE_DESTROYER";
	    public const string achievement_hit_me_baby_one_more_time = "PLACEHOLDER_ACHIEVEMENT_HIT_ME_BABY_ONE_MORE_TIME";
	    public const string achievement_dead_man_blocking = "PLACEHOLDER_ACHIEVEMENT_DEAD_MAN_BLOCKING";
	    public const string achievement_fire_lord = "PLACEHOLDER_ACHIEVEMENT_FIRE_LORD";
	    public const string achievement_boing_boing = "PLACEHOLDER_ACHIEVEMENT_BOING_BOING";
	    public const string achievement_pro_soldier = "PLACEHOLDER_ACHIEVEMENT_PRO_SOLDIER";
	    public const string achievement_perfectionist = "PLACEHOLDER_ACHIEVEMENT_PERFECTIONIST";
	}
}
