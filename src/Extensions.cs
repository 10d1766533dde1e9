/*
 * Extension methods on the game's enums. GetName and GetDescription turn a boost, enemy,
 * character, animal or rescue-bird value into localized text through TextStrings. The Is...
 * predicates sort enum values into categories, and the boost predicates build on each other:
 * IsSpecific is the union of IsPreLevelBoost and IsGameplayBoost, and IsPreLevelBoost includes
 * every IsNeverlandBoost value. IsUnlocked asks UnlockManager which single boost the current or
 * queued level unlocks and compares it with the given one.
 */
using System;
using UnityEngine;
using Welrinor;
using Facebook.Unity;
using Google2u;
using rowIds = Google2u.Localization.rowIds;
using UnityEngine.Analytics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GameAnalyticsSDK;
using UnityEngine.UI;
using TMPro;

public static class Extensions {
    /// <summary>
    /// Most cases are plain lookups by row id. Unhandled values log an error and return an empty
    /// string, so callers show nothing instead of failing.
    /// </summary>
    public static string GetName(this BoostType boost) {
        switch (boost) {
		case BoostType.Arrow: return TextStrings.Get (rowIds.ID_ARROW);
		case BoostType.Magic: return TextStrings.Get (rowIds.ID_MAGIC);
		case BoostType.Bomb: return TextStrings.Get (rowIds.ID_BOMB);
		case BoostType.PeekUp: return TextStrings.Get (rowIds.ID_PEEK);
		case BoostType.ThreeBubbles: return TextStrings.Get (rowIds.ID_THREE_BUBBLE);
		case BoostType.DoubleScore: return TextStrings.Get (rowIds.ID_DOUBLE_SCORE);
		// The format fills in PLUS_BALLS_BOOST_BALLS (5), so the name follows that constant.
		case BoostType.PlusBalls: return TextStrings.GetFmt (rowIds.ID_PLUS_BALLS, AppConfig.PLUS_BALLS_BOOST_BALLS);
		case BoostType.ThunderBubble: return "Thunder Bubble{Localization Need}";
		case BoostType.Snake: return TextStrings.Get (rowIds.ID_SNAKE);
		case BoostType.Fireball: return TextStrings.Get (rowIds.ID_FIREBALL);
		case BoostType.Splash: return TextStrings.Get (rowIds.ID_SPLASH);

		// Neverland Boosts
		case BoostType.Freeze: return TextStrings.Get(rowIds.ID_FREEZE);
		case BoostType.SuperBomb: return TextStrings.Get(rowIds.ID_SUPER_BOMB);
		case BoostType.Parachute: return TextStrings.Get(rowIds.ID_PARACHUTE);
		case BoostType.Sheild: return TextStrings.Get(rowIds.ID_SHIELD);
		case BoostType.DoubleCollectiable: return TextStrings.Get(rowIds.ID_DOUBLE_KEYS);


        default: WelrinorLog.Error("Unknown Boost Get Name: " + boost); return string.Empty;
        }
    }
	/// <summary>
	/// Follows the same pattern as GetName but uses the details row ids; the PlusBalls, Freeze and
	/// SuperBomb texts are format strings.
	/// </summary>
	public static string GetDescription(this BoostType boost) {
        switch (boost) {
		case BoostType.Arrow: return TextStrings.Get (rowIds.ID_ARROW_DETAILS);
		case BoostType.DoubleScore: return TextStrings.Get (rowIds.ID_DOUBLE_SCORE_DETAILS);
		case BoostType.Splash: return TextStrings.Get (rowIds.ID_SPLASH_DETAILS);
		case BoostType.PlusBalls: return TextStrings.GetFmt (rowIds.ID_PLUS_BALLS_DETAILS, AppConfig.PLUS_BALLS_BOOST_BALLS);
		case BoostType.ThunderBubble: return "Dummy Description Localized";
		case BoostType.Magic: return TextStrings.Get (rowIds.ID_MAGIC_DETAILS);
		case BoostType.Bomb: return TextStrings.Get (rowIds.ID_BOMB_DETAILS);
		case BoostType.Fireball: return TextStrings.Get (rowIds.ID_FIREBALL_DETAILS);
		case BoostType.Snake: return TextStrings.Get (rowIds.ID_SNAKE_DETAILS);
		case BoostType.PeekUp: return TextStrings.Get (rowIds.ID_PEEK_DESCRIPTION);
		case BoostType.ThreeBubbles: return TextStrings.Get (rowIds.ID_THREE_BUBBLE_DETAILS);
		// Freeze gets NEVERLAND_FREEZE_TIME_SEC (10), while SuperBomb below passes the literal 5,
		// which is tied to no constant here.
		case BoostType.Freeze: return TextStrings.GetFmt (rowIds.ID_FREEZE_DETAILS, AppConfig.NEVERLAND_FREEZE_TIME_SEC);
		case BoostType.SuperBomb: return TextStrings.GetFmt (rowIds.ID_SUPER_BOMB_DETAILS, 5);
		case BoostType.Parachute: return TextStrings.Get(rowIds.ID_PARACHUTE_DETAILS);
		case BoostType.Sheild: return TextStrings.Get(rowIds.ID_SHIELD_DETAILS);
		case BoostType.DoubleCollectiable: return TextStrings.Get(rowIds.ID_DOUBLE_KEYS_DETAILS);
        default: WelrinorLog.Error("Unknown Boost Get Description: " + boost); return string.Empty;
        }
    }

	/// <summary>
	/// Unlike the boost, animal and bird lookups, an unhandled enemy theme returns an empty string
	/// without logging.
	/// </summary>
	public static string GetName(this EnemyTheme theme) {
		switch( theme ) {
		case EnemyTheme.Minion_First: return TextStrings.Get (rowIds.ID_MINION1);
		case EnemyTheme.Minion_Second: return TextStrings.Get (rowIds.ID_MINION2);
		case EnemyTheme.Minion_Third: return TextStrings.Get (rowIds.ID_MINION3);
		case EnemyTheme.MiniBoss: return TextStrings.Get (rowIds.ID_MINI_BOSS);
		case EnemyTheme.Boss: return TextStrings.Get (rowIds.ID_DRAGON_BOSS);
		case EnemyTheme.Random: return TextStrings.Get (rowIds.ID_RANDOM);
		default: return string.Empty;
		}
	}
	/// <summary>
	/// Random shares ID_RANDOM with the enemy Random case; unhandled values return an empty string
	/// without logging.
	/// </summary>
	public static string GetName(this CharacterTheme theme) {
		switch( theme ) {
		case CharacterTheme.PlrCharacter_1: return TextStrings.Get (rowIds.ID_PLY_CHARACTER1);
		case CharacterTheme.PlrCharacter_2: return TextStrings.Get (rowIds.ID_PLY_CHARACTER2);
		case CharacterTheme.PlrCharacter_3: return TextStrings.Get (rowIds.ID_PLY_CHARACTER3);
		case CharacterTheme.PlrCharacter_4: return TextStrings.Get (rowIds.ID_PLY_CHARACTER4);
		case CharacterTheme.PlrCharacter_5: return TextStrings.Get (rowIds.ID_PLY_CHARACTER5);
		case CharacterTheme.PlrCharacter_6: return TextStrings.Get (rowIds.ID_PLY_CHARACTER6);
		case CharacterTheme.PlrCharacter_7: return TextStrings.Get (rowIds.ID_PLY_CHARACTER7);
		case CharacterTheme.Random: return TextStrings.Get (rowIds.ID_RANDOM);
		default: return string.Empty;
		}
	}
	/// <summary>
	/// Covers the four Bg_Creature values, the same set IsFlyBird accepts; any other value logs an
	/// error.
	/// </summary>
	public static string GetName(this Animals me) {
		switch( me ) {
		case Animals.Bg_Creature_1: return TextStrings.Get(rowIds.ID_BIRDY_BLUE_ANI);
		case Animals.Bg_Creature_2: return TextStrings.Get(rowIds.ID_BIRDY_BLUE_DRAWING_ANI);
		case Animals.Bg_Creature_3: return TextStrings.Get(rowIds.ID_BIRDY_GREEN_ANI);
		case Animals.Bg_Creature_4: return TextStrings.Get(rowIds.ID_BIRDY_RED_ANI);
		default:
			WelrinorLog.Error ("GetName Animal item theme: " + me);
			return string.Empty;
		}
	}
	/// <summary>
	/// Handles the six FlyAway themes and the two Attacking themes, matching IsFlyBird and
	/// IsDragonBird for this enum.
	/// </summary>
	public static string GetName(this RescueBirdTheme me) {
		switch( me ) {
		case RescueBirdTheme.FlyAway_Bird_Pink   : return TextStrings.Get(rowIds.ID_RESCUE_PINK);
		case RescueBirdTheme.FlyAway_Bird_Green  : return TextStrings.Get(rowIds.ID_RESCUE_GREEN);
		case RescueBirdTheme.FlyAway_Bird_Purple : return TextStrings.Get(rowIds.ID_RESCUE_PURPLE);
		case RescueBirdTheme.FlyAway_Bird_Blue   : return TextStrings.Get(rowIds.ID_RESCUE_BLUE);
		case RescueBirdTheme.FlyAway_Bird_Red    : return TextStrings.Get(rowIds.ID_RESCUE_RED);
		case RescueBirdTheme.FlyAway_Bird_Yellow : return TextStrings.Get(rowIds.ID_RESCUE_YELLOW);
		case RescueBirdTheme.Attacking_Bird_First: return TextStrings.Get(rowIds.ID_RESCUE_ATTACK_ONE);
		case RescueBirdTheme.Attacking_Bird_Second: return TextStrings.Get(rowIds.ID_RESCUE_ATTACK_TWO);
		default: 
			WelrinorLog.Error ("GetName baby bird theme: " + me);
			return string.Empty;
		}
	}




	/// <summary>
	/// True for all seven PlrCharacter values and false for Random, which separates the fixed
	/// characters from the Random choice.
	/// </summary>
	public static bool IsSpecific(this CharacterTheme character) {
		return	 character == CharacterTheme.PlrCharacter_4 || character == CharacterTheme.PlrCharacter_5 ||
			character == CharacterTheme.PlrCharacter_3 || character == CharacterTheme.PlrCharacter_1 || 
			character == CharacterTheme.PlrCharacter_2 || character == CharacterTheme.PlrCharacter_6 || character == CharacterTheme.PlrCharacter_7;
	}
	/// <summary>
	/// Works the same way for enemies: the five named themes count, and Random does not.
	/// </summary>
	public static bool IsSpecific(this EnemyTheme dragon) {
		return dragon == EnemyTheme.Minion_First || dragon == EnemyTheme.Minion_Second || dragon == EnemyTheme.Minion_Third || dragon == EnemyTheme.MiniBoss || dragon == EnemyTheme.Boss;
	}
	/// <summary>
	/// Because IsWalkAnimal returns false for every value, this gives the same answer as IsFlyBird.
	/// </summary>
	public static bool IsSpecific(this Animals anim) {
		return anim.IsFlyBird () || anim.IsWalkAnimal ();
	}
	/// <summary>
	/// Covers the two attacking birds; IsFlyBird below covers the six FlyAway themes, so the two
	/// sets do not overlap.
	/// </summary>
	public static bool IsDragonBird(this RescueBirdTheme bird) {
		return bird == RescueBirdTheme.Attacking_Bird_First || bird == RescueBirdTheme.Attacking_Bird_Second;
	}
	public static bool IsFlyBird(this RescueBirdTheme bird) {
		return bird == RescueBirdTheme.FlyAway_Bird_Blue || bird == RescueBirdTheme.FlyAway_Bird_Yellow || bird == RescueBirdTheme.FlyAway_Bird_Red ||
			bird == RescueBirdTheme.FlyAway_Bird_Purple || bird == RescueBirdTheme.FlyAway_Bird_Pink || bird == RescueBirdTheme.FlyAway_Bird_Green;
	}

	

	public static bool IsFlyBird(this Animals bird) {
		return bird == Animals.Bg_Creature_1 || bird == Animals.Bg_Creature_2 || bird == Animals.Bg_Creature_3 || bird == Animals.Bg_Creature_4;
	}
	public static bool IsWalkAnimal(this Animals animal) {
		return false;
	}

	public static bool IsSpecific(this BoostType boost) {
		return boost.IsPreLevelBoost() || boost.IsGameplayBoost();
	}
	/// <summary>
	/// Every Neverland boost counts as pre-level, so IsPreLevelBoost and IsSpecific are both true
	/// for them.
	/// </summary>
	public static bool IsPreLevelBoost(this BoostType boost) {
		return boost == BoostType.DoubleScore || boost == BoostType.ThreeBubbles || boost == BoostType.Arrow || boost == BoostType.PlusBalls || boost == BoostType.Splash || boost == BoostType.ThunderBubble || 
			boost.IsNeverlandBoost();
	}

	/// <summary>
	/// The five in-level boosts; none of them is in the pre-level list, so the two sets do not
	/// overlap.
	/// </summary>
	public static bool IsGameplayBoost(this BoostType boost) {
		return boost == BoostType.Magic || boost == BoostType.Bomb || boost == BoostType.PeekUp || boost == BoostType.Snake || boost == BoostType.Fireball;
	}

	public static bool IsNeverlandBoost(this BoostType boost) {
		return boost == BoostType.Freeze || boost == BoostType.DoubleCollectiable || boost == BoostType.Parachute || boost == BoostType.SuperBomb || boost == BoostType.Sheild;
	}
	/// <summary>
	/// ToUnlockBoost yields one boost for a level, so this is true only for the boost tied to that
	/// level, not for every boost unlocked so far. The level is the current one while in game and
	/// the queued selection otherwise; unlockOneTimeOnly is passed through unchanged.
	/// </summary>
	public static bool IsUnlocked(this BoostType boost, bool unlockOneTimeOnly = true) {
		return WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost (Constants.Levels.IsGame() ? GlobalData.GetCurrentLevel () : LevelSelectController.QueuedLevel, unlockOneTimeOnly) == boost; 
	}
}
