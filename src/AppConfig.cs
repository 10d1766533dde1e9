/*
 * Holds the game's tuning values as static constants, arrays and computed properties: prices, gift
 * amounts, timers and level-based thresholds. Most entries are plain data; the methods turn a
 * level, a session gift count or a hit flag into a length, speed, time or gold amount.
 * ConfigAdjustFactor multiplies three factors, taken from the downloaded config, the gem balance
 * and in-app spending. Several booster prices and key counts read WelrinorFireConfig on every
 * access, so they follow changes to that config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welrinor;
using Google2u;
using UnityEngine;
using WelrinorFire;

public class AppConfig {
	public const float MAX_ADD_PERCENT = 0.75f;
	public const float MAX_SUB_PERCENT = -0.35f;

	public const float MAX_ADD_PERCENT_RIGGED = 0.35f;
	public const float MAX_SUB_PERCENT_RIGGED = -0.20f;

	public const float MAX_ADD_PERCENT_SKILL = 0.5f;
	public const float MAX_SUB_PERCENT_SKILL = -0.35f;

	public const int INITIAL_LIFE_CAP = 4;
	public const float LIFE_TIMER_SEC = 960; // 16 min

	public const int TENSION_BALLS = 6;
	public const int CONTINUE_BALLS = 9;

	public const int PLUS_BALLS_BOOST_BALLS = 5;

	public const int REW_VIDEO_MAX_PURCHASE_AMOUNT = 250;
	public const int CONTINUE_REW_VIDEO_MAX_PURCHASE_AMOUNT = 50;
	public const int BOOSTER_REW_VIDEO_MAX_PURCHASE_AMOUNT = 50;

	public const int CONTINUE_LAST_PURCHASED_DAYS_GAP = 5;
	public const int BOOSTER_LAST_PURCHASED_DAYS_GAP = 5;

	public const int FB_GIFT_GEM_GIFT_VALUE = 5;
	public const int FB_GIFT_LIFE_GIFT_VALUE = 1;

	public const int BASE_GOLD_VALUE = 50;

	public const int FULL_LIFE_COST = 40; // cost of refilling all lifes

	#region Continue and rewarded video for Neverland
	/// <summary>
	/// These arrays are static and not readonly, so any code can replace or edit them at runtime,
	/// and every reader sees the change.
	/// </summary>
	public static int[] CONTINUE_REWARDED_VIDEO_BALLS = new int[] { 2, 3, 3, 4};
	public static int[] LocalGiftTime = new int[] { 450, 600, 750, 900, 1100};
	public static int[] GoldGiftRate = new int[] { 20, 25, 25, 40};
	public static int[] GoldGiftLocal = new int[] { 5, 5, 6, 8};
	public static int[] InfiniteLifeGiftLocal = new int[] { 30, 45, 45, 90};
	public static int[] GoldGiftSpinWheel = new int[] { 8, 10, 12, 13};
	public static int[] GoldGiftQuest = new int[] { 15, 20, 20, 30};
	public static int[] GoldGiftLocal_FreeUser = new int[] { 4, 4, 6, 6};
	public static int[] GoldGiftSpinWheel_FreeUser = new int[] { 6, 8, 8, 10};

	public static int[] GoldWillChurn = new int[] { 25, 50, 75, 100};
	public static int[] InifiniteLifeWillChurn = new int[] { 60, 90, 90, 120};

    public static int[] GoldGiftFbLogin = new int[] { 10, 15, 15, 20 };
    public static int[] GoldGiftFbInvite = new int[] { 5, 5, 15 };
    public static int[] GoldGiftFbTwitterPost = new int[] { 5, 5, 15 };

	public static int[] GoldGiftRewardedVideo = new int[] { 4, 5, 6 };

	/// <summary>
	/// Three rewards, each tagged with ReasonLabel.LevelRushGift.
	/// </summary>
	public static List<GiftManager.GiftReward> LevelRushGifts = new List<GiftManager.GiftReward>(new GiftManager.GiftReward[] { 
		new GiftManager.GiftReward(GiftManager.GiftType.BOMB, 1, ReasonLabel.LevelRushGift), 
		new GiftManager.GiftReward(GiftManager.GiftType.INFINITE_LIFE, 120, ReasonLabel.LevelRushGift), 
		new GiftManager.GiftReward(GiftManager.GiftType.COLORFUL, 1, ReasonLabel.LevelRushGift)
	});

	public static int[] SPIN_WHEEL_COST = new int[] {20, 30, 40, 50, 60, 70, 80};

    public static int[] ContinueCost = new int[] { 50, 60, 70, 80, 90, 100, 110, 125 };
    public static int MAX_CONTINUE_COST = 350;

	// Neverland
    public static int[] NeverlandLifeCost = new int[] { 10, 15, 25, 38, 50 };
    public static int[] ContinueCostNeverLand = new int[] { 10, 15, 25, 38, 50 };

    public const int MAX_CONTINUE = 1;
	public const int MAX_VIDEO_CONTINUE_NEVERLAND = 1;
	public const int MAX_VIDEO_CONTINUE_NORMAL = 1;
    public const int NEVERLAND_LIFE_TIMER_SEC = 21600; // 6 hours
    public const int NEVERLAND_FREEZE_TIME_SEC = 10; // second
    public const int NEVERLAND_MIN_DURATION_MINUTE = 1; // Minimum duration time in minute
    public const int NEVERLAND_MAX_DURATION_MINUTE = 3; // Maximum duration time in minute
	public const int BASE_NEVERLAND_CONTINUE_COST = 10;
	public const int MAX_NEVERLAND_CONTINUE_COST = 100;

	/// <summary>
	/// Together with NEVERLAND_GOLD_KEY_PROBABILITY below, this sums to 100.
	/// </summary>
	public const int NEVERLAND_SILVER_KEY_PROBABILITY = 75; // Probability of silver key from entire collectable objects
    public const int NEVERLAND_SILVER_SPAWN_DURATION_MIN = 20; // Duration of collectable gift which will spawn randomly between these values
    public const int NEVERLAND_SILVER_SPAWN_DURATION_MAX = 50; // Duration of collectable gift which will spawn randomly between these values

	public const int NEVERLAND_GOLD_KEY_PROBABILITY = 25; // Probability of gold key from entire collectable objects
    public const int NEVERLAND_GOLD_SPAWN_DURATION_MIN = 150; // Duration of collectable gift which will spawn randomly between these values
    public const int NEVERLAND_GOLD_SPAWN_DURATION_MAX = 180; // Duration of collectable gift which will spawn randomly between these values

	/// <summary>
	/// The constants are fixed at compile time. The properties read NEVERLAND_BOOSTER_PRICE on
	/// every access and truncate toward zero, so with a price of 35, SHEILD is (int)52.5 = 52 and
	/// DOUBLE_KEY is 70.
	/// </summary>
	public static class BoostCost {
		public const int ARROW = 35;
		public const int THREE_BUBBLE = 35;
		public const int DOUBLE_SCORE = 35;
		public const int PLUS_BALLS = 35;
		public const int THUNDER_BUBBLE = 35;
		public const int SPLASH = 35;
		public const int BOMB = 35;
		public const int MAGIC = 35;
		public const int PEEK = 25;
		public const int FIREBALL = 40;
		public const int SNAKE = 40;
		public static int FREEZE { get { return (int)WelrinorFireConfig.NEVERLAND_BOOSTER_PRICE; } }
		public const int THREE_BOMBER = 40;
		public static int SUPER_BOMB { get { return (int)WelrinorFireConfig.NEVERLAND_BOOSTER_PRICE; } }
		public static int PARACHUTE { get { return (int)WelrinorFireConfig.NEVERLAND_BOOSTER_PRICE; } }
		public static int SHEILD { get { return (int)(1.5f * WelrinorFireConfig.NEVERLAND_BOOSTER_PRICE); } }
		public static int DOUBLE_KEY { get { return (int)(2f * WelrinorFireConfig.NEVERLAND_BOOSTER_PRICE); } }
	}

    public const int NEVERLAND_CONFIG_DATA_FROM = 1000002;
    public const int NEVERLAND_CONFIG_DATA_TO = 1000016;
	public const int NEVERLAND_BOOSTER_DEFAULT_PRICE = 35;

	/// <summary>
	/// Keys needed to open the silver chest: 25 when tickets are infinite and 20 otherwise.
	/// </summary>
	public static int NEVERLAND_KEY_TO_OPEN_SILVER { get { return WelrinorFireConfig.INFINITE_NEVERLAND_TICKET ? 25 : 20; } }
	/// <summary>
	/// The gold chest needs 5 keys when tickets are infinite and 4 otherwise.
	/// </summary>
	public static int NEVERLAND_KEY_TO_OPEN_GOLD { get { return WelrinorFireConfig.INFINITE_NEVERLAND_TICKET ? 5 : 4;	} }

    public class RiggedLevel {
        public int Level;
        public int MaxTrial;
    }

    public const int SkipLevelFrom = 16;
    public const int SkipLevelCount = 4;
    #endregion

    #region GoldGift Local
    /// <summary>
    /// Nesting these tables in their own class lets them share names with the outer arrays; callers
    /// reach them as FirstGoldGift.GoldGiftLocal and so on.
    /// </summary>
    public class FirstGoldGift {
        public static int[] GoldGiftLocal = new int[] { 20, 25, 30 };
        public static int[] GoldGiftSpinWheel = new int[] { 20, 30, 40, 50 };
        public static int[] GoldGiftQuest = new int[] { 50, 60 , 80 };
    }
    /// <summary>
    /// Private, so it is read only through SilverGiftCoin; the value 8 is listed twice.
    /// </summary>
    private static int[] GoldGiftSilver = new int[] { 5, 7, 8, 8, 10 };
    public static int[] GiftSilverKeys = new int[] { 4, 5, 6, 7 };
    #endregion

    /// <summary>
    /// Each read draws a new random value from GoldGiftSilver, so two reads in a row can differ;
    /// read it once and keep the result.
    /// </summary>
    public static int SilverGiftCoin { get { return WelrinorRandom.pickRandom<int>(GoldGiftSilver); } }

	public static int[] FastLevels = new int[] { 1, 2};

    public static bool HIDE_HEADER = true;

	private const float BIRD_KILL_GOLD_MULTIPLIER = 0.2f;
	private const int BIRD_KILL_GOLD_FIRST_TIME = 5;
	private const int BIRD_KILL_GOLD_MIN = 2;
	private const int BIRD_KILL_GOLD_MAX = 4;
	public const float BIRD_SHOW_PERCENTAGE = 25f;

	/// <summary>
	/// Neverland levels get 24 whatever the level. Otherwise the length falls in steps: level 750
	/// passes the 200 and 500 checks and returns 18, and level 1500 or more returns 16.
	/// </summary>
	public static int GetArrowLength(int level) {
		if (GlobalData.IsNeverlandLevel ())
			return 24;
		if (level < 200)
			return 24;
		else if (level < 500)
			return 20;
		else if (level < 1000)
			return 18;
		else if (level < 1500)
			return 17;
		return 16;
	}
	/// <summary>
	/// Level 5 is checked before the under-100 band, so it gets 14 like Neverland, while levels 1–4
	/// and 6–99 get 7. Levels from 1000 up get 2.
	/// </summary>
	public static int GetArrowExtenderLength(int level) {
        if (GlobalData.IsNeverlandLevel()) return 14;
        else if (level == 5) return 14;
        else if (level < 100) return 7;
        else if (level < 250) return 6;
        else if (level < 400) return 5;
        else if (level < 700) return 4;
        else if (level < 1000) return 3;
        else return 2;
	}

	/// <summary>
	/// Speed rises in steps with level: 49 gives 1, 50 gives 1.25, and 450 and above give 2. There
	/// is no Neverland check here.
	/// </summary>
	public static float GetBirdSpeed(int level) {
		if (level < 50)
			return 1f;
		else if (level < 200)
			return 1.25f;
		else if (level < 450)
			return 1.75f;
		return 2f;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper one, so a repeat hit rolls 2 or 3. That roll
	/// is scaled by 0.8 to 1.6 or 2.4 and truncated to 1 or 2 gold. A first hit gives a flat 5.
	/// </summary>
	public static int GetBirdKillGold(bool firstHit) {
		int gold = 0;
		if (firstHit)
			gold = BIRD_KILL_GOLD_FIRST_TIME;
		else
			gold = (int)(UnityEngine.Random.Range(BIRD_KILL_GOLD_MIN, BIRD_KILL_GOLD_MAX) * (1f - BIRD_KILL_GOLD_MULTIPLIER));
		return gold;
	}

    /// <summary>
    /// The clamp keeps any gift count in range: negatives use 450, and counts of 4 or more use
    /// 1100. With MaxLevelUnlocked at 300 the multiplier is 1.2, so gift number 2 gives 750 * 1.2 =
    /// 900.
    /// </summary>
    public static float GetLocalGiftTime(int sessionGiftNum) {
        return GetLevelMulti() * LocalGiftTime[Mathf.Clamp(sessionGiftNum, 0, LocalGiftTime.Length - 1)];
    }
    /// <summary>
    /// Uses inclusive bounds, unlike the level methods above: level 50 still gets 0.6, and level
    /// 251 gets 1.2.
    /// </summary>
    static float GetLevelMulti() {
        int level = WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
        if (level <= 50) return 0.6f;
        else if (level <= 250) return 1f;
        else if (level <= 500) return 1.2f;
        else if (level <= 750) return 1.4f;
        else if (level <= 1000) return 1.6f;
        else return 1.8f;
    }

	/// <summary>
	/// Computed on every read from live state. The web factor ranges from 0.5 to 2, the gems factor
	/// from 1 to 4 and the spending factor from 1 to 6, so the product spans 0.5 to 48. For
	/// example, no config, 500 gems and a spend of 50 give 1 * 1.6 * 1.4 = 2.24.
	/// </summary>
	public static float ConfigAdjustFactor { get { return GetWebMultiplier() * GetCurrentGemsMultiplier() * GetRichMultiplier(); } }
    /// <summary>
    /// Falls back to 1 when the downloader has no instance or its config or setting is null.
    /// Otherwise the server's Adjust is clamped, so 3 becomes 2 and 0.1 becomes 0.5.
    /// </summary>
    static float GetWebMultiplier() {
        if (WelrinorSingleton<ConfigDownloader>.HasInstance && WelrinorSingleton<ConfigDownloader>.Instance.config != null && WelrinorSingleton<ConfigDownloader>.Instance.config.setting != null)
            return Mathf.Clamp(WelrinorSingleton<ConfigDownloader>.Instance.config.setting.Adjust, 0.5f, 2f);
        return 1f;
    }

	/// <summary>
	/// Checks thresholds from the top down and returns the first one the balance reaches: 500 gems
	/// pass the 400 check and return 1.6, and anything under 140 returns 1.
	/// </summary>
	static float GetCurrentGemsMultiplier() {
		int gems = ItemManager.Gems;
		if (gems >= 2000)
			return 4f;
		if (gems >= 1400)
			return 3f;
		if (gems >= 1000)
			return 2.5f;
		if (gems >= 600)
			return 2f;
		if (gems >= 400)
			return 1.6f;
		if (gems >= 250)
			return 1.3f;
		if (gems >= 140)
			return 1.1f;
		return 1f;
	}
    
	/// <summary>
	/// Stays 1 when no LocalAnalytics instance exists or the spend is below 20. A spend of 150
	/// passes the 100 check and gives 2.2.
	/// </summary>
	static float GetRichMultiplier() {
        float retVal = 1f;
        if (WelrinorSingleton<LocalAnalytics>.HasInstance) {
            long spend = WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase();
            if (spend >= 500L)
                retVal = 6f;
            else if (spend >= 400L)
                retVal = 5f;
            else if (spend >= 300L)
                retVal = 4f;
            else if (spend >= 200L)
                retVal = 3f;
            else if (spend >= 100L)
                retVal = 2.2f;
            else if (spend >= 80L)
                retVal = 2f;
            else if (spend >= 60L)
                retVal = 1.6f;
            else if (spend >= 40L)
                retVal = 1.4f;
            else if (spend >= 20L)
                retVal = 1.2f;
        }
        return retVal;
	}

    /// <summary>
    /// Maps a store product id to the currency it grants. GemSmall and GemMedium reuse
    /// BASE_GOLD_VALUE (50) and REW_VIDEO_MAX_PURCHASE_AMOUNT (250), so changing those constants
    /// also changes these rewards.
    /// </summary>
    public static BillingManager.Currency GetOrigRewardNumber(string productId) {
        switch (productId) {
        case "GemSmall": return BillingManager.Currency.FromGold(BASE_GOLD_VALUE);
        case "GemMedium": return BillingManager.Currency.FromGold(REW_VIDEO_MAX_PURCHASE_AMOUNT);
        case "GemLarge": return BillingManager.Currency.FromGold(520);
        case "GemExtraLarge": return BillingManager.Currency.FromGold(1060);
        case "GemExtraExtraLarge": return BillingManager.Currency.FromGold(2800);
        case "WelcomePack": return BillingManager.Currency.FromBoost(2, 5, 5, 5);
        case "PremiumPack": return BillingManager.Currency.FromBoost(5, 25, 25, 25);
        case "IndependencePack": return BillingManager.Currency.FromBoost(3, 11, 11, 25);
        case "ChristmasPack": return BillingManager.Currency.FromBoost(3, 10, 10, 25);
        // These ids grant no currency here and, unlike unknown ids, log nothing.
        case "LevelUp1":
        case "LevelUp2":
        case "LevelUp5":
        case "LevelUp10": return BillingManager.Currency.Empty();
        // Unknown ids log an error but still return an empty currency rather than throwing, so
        // callers always get a value.
        default:
            WelrinorLog.Error("Unknown product id: " + productId);
            return BillingManager.Currency.Empty();
        }
    }

	public static bool TEST = false;
	public static bool TEST_RESOURCES = false;
	public static bool TEST_LEVELUP = false;
	public static bool TEST_XMAS = false;
	public static bool TEST_DAY_DIFFERENCE = false;

	/// <summary>
	/// Two entries; each RiggedLevel pairs a level number with a MaxTrial count.
	/// </summary>
	public static RiggedLevel[] RiggedLevelData = new RiggedLevel[] {
        new RiggedLevel { Level = 22, MaxTrial = 2 },
        new RiggedLevel { Level = 99, MaxTrial = 4 }
    };
}
