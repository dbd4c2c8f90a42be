/*
 * Holds the game's shared values in one class with no methods: numeric limits, timings, colors,
 * log tags, preference and scene keys, and lookup key strings. Members declared const are fixed,
 * and C# copies their values into the code that uses them at compile time. Members declared static
 * without const are ordinary fields that any code can reassign, and any code can change the arrays
 * element by element. These include the arrays, the colors, the random generator and the latch
 * timeout. No call order is needed, because static fields are initialized before the class is
 * first used.
 */
using System;
using UnityEngine;

public class GameConstants
{
	//Cache can not exceed two weeks
	public const int CACHE_EXPIRATION_SECONDS = 60 * 60 * 24 * 14;
	public const float SECONDS_BETWEEN_BG_PRELOADS = 1.5f;
	public const int MISSING_ID = -1;

	public const int ALLY_SLOTS = 3;

	public const int WANDERER_SLOTS = 3;
	public const int OPPONENTS_PER_LEVEL = 5;

	/// <summary>
	/// A single generator shared by every caller, seeded by the parameterless constructor, so every
	/// draw advances the same sequence.
	/// </summary>
	public static System.Random RANDOM = new System.Random();
	public static int RANOM_MAGIC_SORT = 999;

	/// <summary>
	/// 28f / 255f is about 0.11, so this color is nearly pure green; the negative color swaps the
	/// red and green channels to give nearly pure red.
	/// </summary>
	public static Color FLYTEXT_POSITIVE_COLOR = new Color(28f / 255f, 1f, 0);
	public static Color FLYTEXT_NEGATIVE_COLOR = new Color(1f, 28f / 255f, 0);
	public static Color FLYTEXT_NEUTRAL_COLOR = new Color(1f, 1f, 1f);

	public const string DEFAULT_MUSIC = "MenuMusic";


	public static float RESOURCE_LATCH_TIMEOUT = 180; // 3 MINS.


	//These tags are used for logging.
	public const string TagUI = "UI";
	public const string TagBattle = "BATTLE";
	public const string TagPowers = "POWERS";
	public const string TagLoading = "LOADING";
	public const string TagInstructions = "INSTRUCTIONS";
	public const string TagTransactions = "TRANSACTIONS";
	public const string TagInstrumetation = "INSTRUMENTATION";
	public const string TagOnboarding = "ONBOARDING";
	public const string TagOnboardingVerbose = "ONBOARDING_VERBOSE";
	public const string TagEvents = "EVENTS";
	public const string TagMOTD = "MOTD";

	public const string PREFS_PLAYER_JSON = "local_player_data";
	public const string PREFS_WORLD_JSON = "world_json";
	public const string PREFS_WORLD_VERSION = "world_version";

	public const string SCENE_SPLASH = "IntroScene";
	public const string SCENE_BATTLE = "BattleScene";
	public const string SCENE_MAIN = "MainScene";
	public const string SCENE_WIPE = "WipeTransitionScene";
	public const string SCENE_CRAWL = "Crawl";
	public const string SCENE_RESTART = "RestartScene";
	
	/// <summary>
	/// Lists every scene name constant above except SCENE_WIPE; since this is a static array,
	/// changing one element changes it for all readers.
	/// </summary>
	public static string [] RELEASE_SCENES = new string[]{SCENE_SPLASH, SCENE_MAIN, SCENE_BATTLE, SCENE_CRAWL, SCENE_RESTART};

	public const string CONDITION_NEGATOR = "!";
	public const string SCENE_ANY = "AnyScene";

	public const string QUEST_REWARD = "__reward";
	public const string QUEST_PAPERDOLL = "__paperDoll";
	public const string QUEST_PORTRAIT  = "__portrait";


	//Name our difficulties.
	public const int DIFFICULTY_EASY = 1;
	public const int DIFFICULTY_MEDIUM = 2;
	public const int DIFFICULTY_HARD = 3;

	/// <summary>
	/// If passed to string.Split, either character ends a token, so "a=1,b=2" becomes the four
	/// tokens a, 1, b, 2.
	/// </summary>
	public static char[] MAP_DELIMS = new char[] { '=', ',' };

	//Used to determine if this is a valid shop opportunity.
	public static string[] VALID_SHOP = new string[] { "ITUNES", "GOOGLE", "WP8", "WIN8", "AMAZON"};

	//Useful tween durations
	public const float STANDARD_TWEEN = .35f;
	/// <summary>
	/// Durations rank FAST 0.2 below STANDARD 0.35 below SLOW 0.4.
	/// </summary>
	public const float FAST_TWEEN = .2f;
	public const float SLOW_TWEEN = .4f;

	/// <summary>
	/// The minimum of 8 is below the pool size of 20; both are plain static fields, so runtime code
	/// can reassign either one.
	/// </summary>
	public static int	WANDERERS_MIN_POOLED			= 8;
	public static int	WANDERERS_POOL_SIZE			= 20;

	/// <summary>
	/// Holds 62 names, indexed 0 to 61; C# allows the trailing comma after the last entry, and it
	/// adds no element.
	/// </summary>
	public static string[] DUMMY_NAMES = new string[]
	{
		"MrWookiee",
		"GotBlasters",
		"RagingSklaar",
		"FooManChu",
		"Mighty_Dengar",
		"TuskenToon",
		"BadFeelings",
		"NoRestrainingBolt",
		"HanShotFirst",
		"RogueSquadronRulz",
		"GreedoBait",
		"Gold5Droolz",
		"JabbasDroolCup",
		"ThatsForLuck",
		"BanthaFodder",
		"ThatsNoMoon",
		"Princess",
		"AmidalaFanClub",
		"IDontLikeYouEither",
		"SalaciousCrumb",
		"ScruffyNerfHerder",
		"IAmYourFather",
		"UseTheSchwartz",
		"MoarLeia",
		"R2MeeToo",
		"C3MEP",
		"GotalTrucker",
		"Echo07",
		"DarthHideous",
		"DarthGarth",
		"ButUncleOwen",
		"LuxoJr",
		"DontPetTheWookie",
		"CinnamonRollHair",
		"RancorMoshPit",
		"BullseyingWomprats",
		"GamorreanOverMan",
		"EndorianChickenDynasty",
		"TheTwinSuns",
		"AlderaanOrBust",
		"BornInATuskenTent",
		"RancorsOfUnusualSize",
		"AustinJedi",
		"SarlaccDentist",
		"BobaFeet",
		"PunchItChewie",
		"MarsWantsPrincesses",
		"EwokHunterz",
		"LeiaPossible",
		"Princess_of_Waverly",
		"SavingMrVader",
		"PigsInSpace",
		"Darthificent",
		"DeathStarThemePark",
		"MickeyWonKenobi",
		"PrettyLittleJedi",
		"WheresMyJawa",
		"CalrissianDeVille",
		"StormtrooperU",
		"HamburgerHutt",
		"anakinfansince1983",
		"ShowMeTheMonCalamari",
	};

	public const string LEAGUE_NOT_QUALIFIED = "not_qualified";
	public const string LEAGUE_TOP_PLAYERS = "top_players";

	/// <summary>
	/// 999,999,999 is below the int maximum of 2,147,483,647, so it fits without overflow.
	/// </summary>
	public const int MAX_XP = 999999999;
	public const int MAX_CREW = 4;
	public const int ONE_HUNDRED_PERCENT = 100;
	public const string SPEECH_TAG_SPEAKER = "speaker";

	public const string AGE_GATE_KEY_ID = "id";
	public const string AGE_GATE_KEY_AGE = "age";
	public const string AGE_GATE_KEY_TAPJOY = "tapjoy";
	public const string AGE_GATE_KEY_BURSTLY = "burstly";
	public const string AGE_GATE_KEY_UA_TOKEN = "UAtoken";
	public const string AGE_GATE_KEY_PUSH = "push";
	public const string AGE_GATE_KEY_IAP = "iap_gate";
	public const string AGE_GATE_KEY_LIMITED = "limited";
	public const string AGE_GATE_KEY_FACEBOOK = "facebook";

	/// <summary>
	/// These keys add a GLOBAL or KIDS suffix to a base key name; the keys below for FACEBOOK and
	/// the game service have only a KIDS form.
	/// </summary>
	public const string AGE_GATE_KEY_TAPJOY_GLOBAL = "tapjoyGLOBAL";
	public const string AGE_GATE_KEY_TAPJOY_KIDS = "tapjoyKIDS";
	public const string AGE_GATE_KEY_BURSTLY_GLOBAL = "burstlyGLOBAL";
	public const string AGE_GATE_KEY_BURSTLY_KIDS = "burstlyKIDS";
	public const string AGE_GATE_KEY_UA_TOKEN_KIDS = "UAtokenKIDS";
	public const string AGE_GATE_KEY_PUSH_KIDS = "pushKIDS";

	public const string AGE_GATE_KEY_IAP_GLOBAL = "iapGateEnableGLOBAL";
	public const string AGE_GATE_KEY_IAP_KIDS = "iapGateEnableKIDS";

	public const string AGE_GATE_KEY_LIMITED_GLOBAL = "timeLimitEnableGLOBAL";
	public const string AGE_GATE_KEY_LIMITED_KIDS = "timeLimitEnableKIDS";

	public const string AGE_GATE_KEY_FACEBOOK_KIDS = "facebookKIDS";

	public const string AGE_GATE_KEY_GAME_SERVIS_KIDS = "gameServiceKIDS";
	
	/// <summary>
	/// Holds three string keys, in special, story, training order.
	/// </summary>
	public static string[] STANDARD_MISSION_HINTS = new string[]{ "HINT_OPERATION_BASE_SPECIAL_MISSION_BODY", "HINT_OPERATION_BASE_STORY_MISSION_BODY", "HINT_OPERATION_BASE_TRAINING_MISSION_BODY" };

	public static string QUEST_PLAYER_HAS_DIED = "QUEST_PLAYER_HAS_DIED";
}
