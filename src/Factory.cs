/*
 * Keeps the game's shared state in static members of Factory: lifetime counters whose differences
 * give the sons and coins on hand, 50 mountains, six skills built from per-index tables, limits
 * and five achievements. Every counter setter raises attributeChangeListener with the property's
 * name, so subscribed UI redraws on each change. CheckAchievement compares Total, or the sum of
 * skill levels, with each goal and fires achievementListener once per goal newly reached. Save
 * writes all of this to PlayerPrefs and Restore reads it back through the same setters, so
 * listeners fire during a restore and skill levels recompute their derived values.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void AttributeChangeCallback(string attr);
public delegate void AchievementCallback(AchievementInfo info);

/// <summary>
/// level is both the mountain's number, 1 to 50, and its key in Factory.mountains.
/// </summary>
public class MountainInfo
{
    public int level;
    public bool passed;

    /// <summary>
    /// Looks up the mountain one level lower by key; on mountain 1 key 0 is not in the dictionary,
    /// so the indexer throws KeyNotFoundException.
    /// </summary>
    public MountainInfo GetPre()
    {
        return Factory.mountains[level - 1];
    }
}

/// <summary>
/// One mountain skill; all per-skill tables are indexed by index - 1000.
/// </summary>
public class SkillInfo
{
    /// <summary>
    /// Each table holds one entry per skill 1000 to 1005, read at index - 1000; any other index
    /// throws IndexOutOfRangeException in the constructor.
    /// </summary>
    static CostType[] _Type = new CostType[6] { CostType.RMB, CostType.RMB, CostType.RMB, CostType.RMB, CostType.Coin, CostType.Coin };
    static float[] _ManCost = new float[6] { 1000, 5000, 20000, 100000, 0, 0 };
    static float[] _CoinCost = new float[6] { 0, 0, 0, 0, 100, 200 };
    static int[] _MaxLevel = new int[6] { 10, 10, 14, 10, 9, 9 };
    /// <summary>
    /// Start state only: Restore uses the current isOpen as its default when no save holds one.
    /// </summary>
    static bool[] _Open = new bool[6] { true, true, false, false, true, false };
    static float[] _Duration = new float[6] { 30, 30, 30, 30, 0, 0 };
    // 1004 and 1005 cool down 600 at level 0 and 60 less each level.
    static float[] _TimeCost = new float[6] { 10, 10, 10, 10, 600, 600 };
    /// <summary>
    /// At maxLevel 9 this leaves 600 - 9 × 60 = 60 seconds; the first four skills have step 0, so
    /// their timeCost stays 10 at every level.
    /// </summary>
    static float[] _TimeStep = new float[6] { 0, 0, 0, 0, 60, 60 };
    // 1002's values are fractions: the crit rate, and from level 11 the crit damage.
    static float[] _Value = new float[6] { 5, 1, 0, 1, 0, 0 };
    /// <summary>
    /// The value at a level is _Value + _ValueStep × level: skill 1000 at level 3 gives 5 + 5 × 3 =
    /// 20, and 1002 at level 10 gives 0.4.
    /// </summary>
    static float[] _ValueStep = new float[6] { 5, 1, 0.04f, 1, 0, 0 };

    public int index;
    public CostType type;
    public float manCost;
    public float coinCost;
    public int maxLevel;
    int _level = 0;
    public bool isOpen;
    public bool onUse = false;
    public float duration;
    public float timeCost;
    public float skillValue;

    // The level-dependent values follow each change of level.
    public int level
    {
        get { return _level; }
        // Recomputes skillValue and timeCost on every assignment, including Restore's; no clamp to
        // maxLevel happens here.
        set { _level = value; Init(); }
    }

    /// <summary>
    /// Copies the fixed fields from the tables, then Init fills the level-dependent ones for level
    /// 0.
    /// </summary>
    public SkillInfo(int index)
    {
        int i = index - 1000;
        this.index = index;
        type = _Type[i];
        manCost = _ManCost[i];
        coinCost = _CoinCost[i];
        maxLevel = _MaxLevel[i];
        isOpen = _Open[i];
        duration = _Duration[i];
        Init();
    }

    /// <summary>
    /// Takes the level as an argument, so a caller can preview another level; the result is rounded
    /// to four decimals, which keeps 1002's 0.04 steps at values such as 0.12.
    /// </summary>
    public float GetSkillValue(int level)
    {
        return (float)System.Math.Round(_Value[index - 1000] + _ValueStep[index - 1000] * level, 4);
    }

    /// <summary>
    /// Public so Factory.InitLevelAdd can refresh every skill's derived values without changing any
    /// level.
    /// </summary>
    public void Init()
    {
        skillValue = GetSkillValue(level);
        timeCost = _TimeCost[index - 1000] - _TimeStep[index - 1000] * level;
    }
}

public class AchievementInfo
{
    public int id;
    public int kind;    // 0: sons on hand, 1: skill levels in all
    /// <summary>
    /// Compared with Total for kind 0 and with the sum of all skill levels for kind 1.
    /// </summary>
    public ulong goal;
    public bool reached = false;
    public bool bonusTaken = false;
}

/// <summary>
/// The game's state: sons, coins, mountains, skills, limits and achievements, saved through PlayerPrefs.
/// </summary>
public static class Factory
{
    public static event AttributeChangeCallback attributeChangeListener;
    public static event AchievementCallback achievementListener;

    /// <summary>
    /// Lifetime totals of sons earned and spent and coins earned and spent; the amounts on hand are
    /// their differences.
    /// </summary>
    static ulong historyCount, historyCost, coin, historyCoinCost;
    static int shareCount;

    /// <summary>
    /// The setter raises the event even when the new value equals the old one.
    /// </summary>
    public static ulong HistoryCount { get { return historyCount; } set { historyCount = value; Changed("HistoryCount"); } }
    public static ulong HistoryCost { get { return historyCost; } set { historyCost = value; Changed("HistoryCost"); } }
    public static ulong Coin { get { return coin; } set { coin = value; Changed("Coin"); } }
    public static ulong HistoryCoinCost { get { return historyCoinCost; } set { historyCoinCost = value; Changed("HistoryCoinCost"); } }
    public static int ShareCount { get { return shareCount; } set { shareCount = value; Changed("ShareCount"); } }

    // 儿孙数
    public static ulong Total { get { return HistoryCount - HistoryCost; } }
    // 金币数
    public static ulong TotalCoin { get { return Coin - HistoryCoinCost; } }

    /// <summary>
    /// Keyed by level 1 to 50, which GetPre relies on when it steps down by one.
    /// </summary>
    public static Dictionary<int, MountainInfo> mountains = NewMountains();
    /// <summary>
    /// Keyed by skill index 1000 to 1005.
    /// </summary>
    public static Dictionary<int, SkillInfo> mountSkills = NewSkills();
    public static Dictionary<int, SkillItem> skillitems = new Dictionary<int, SkillItem>();
    /// <summary>
    /// Each Item's Awake adds itself under its index and logs an error instead on a duplicate, so
    /// this stays empty until those objects wake.
    /// </summary>
    public static Dictionary<int, Item> items = new Dictionary<int, Item>();

    // limit id → still in force; limit 1 locks the level 9–10 buildings
    static Dictionary<int, bool> limits = new Dictionary<int, bool> { { 1, true } };

    /// <summary>
    /// Three goals on sons on hand and two on total skill levels; CheckAchievement announces newly
    /// reached ones in this order.
    /// </summary>
    static AchievementInfo[] achievements = new AchievementInfo[] {
        new AchievementInfo { id = 1, kind = 0, goal = 10000 },
        new AchievementInfo { id = 2, kind = 0, goal = 1000000 },
        new AchievementInfo { id = 3, kind = 0, goal = 100000000 },
        new AchievementInfo { id = 4, kind = 1, goal = 1 },
        new AchievementInfo { id = 5, kind = 1, goal = 10 },
    };

    static Dictionary<int, MountainInfo> NewMountains()
    {
        var d = new Dictionary<int, MountainInfo>();
        for (int i = 1; i <= 50; i++) d.Add(i, new MountainInfo { level = i });
        return d;
    }

    static Dictionary<int, SkillInfo> NewSkills()
    {
        var d = new Dictionary<int, SkillInfo>();
        for (int i = 1000; i <= 1005; i++) d.Add(i, new SkillInfo(i));
        return d;
    }

    static void Changed(string attr)
    {
        // With no subscriber a change raises nothing.
        if (attributeChangeListener != null) attributeChangeListener(attr);
    }

    public static void InitLevelAdd()
    {
        foreach (SkillInfo skill in mountSkills.Values) skill.Init();
    }

    /// <summary>
    /// An id that was never added counts as not in force: IsLimit(2) is false.
    /// </summary>
    public static bool IsLimit(int id)
    {
        return limits.ContainsKey(id) && limits[id];
    }

    /// <summary>
    /// Stores false rather than removing the entry, so the id is still saved; an unknown id is
    /// added as lifted.
    /// </summary>
    public static void ActivityLimit(int id)
    {
        limits[id] = false;
    }

    // Marks, keeps and announces each goal newly reached.
    public static void CheckAchievement()
    {
        ulong levels = 0;
        // With levels 3 and 7 on two skills and 0 elsewhere the sum is 10, which meets goals 1 and
        // 10.
        foreach (SkillInfo skill in mountSkills.Values) levels += (ulong)skill.level;
        foreach (AchievementInfo info in achievements)
        {
            // With Total at 15000, goal 10000 is reached while 1000000 is skipped; a goal already
            // reached is skipped too, so the listener fires once per goal.
            if (info.reached || (info.kind == 0 ? Total : levels) < info.goal) continue;
            info.reached = true;
            // Written to PlayerPrefs at once, before the listener runs, not left for the next
            // Save.
            PlayerPrefs.SetInt("achievement_" + info.id, 1);
            if (achievementListener != null) achievementListener(info);
        }
    }

    public static int GetAchievementBounsCount()
    {
        int count = 0;
        foreach (AchievementInfo info in achievements)
        {
            // Counts goals reached whose bonus is still open; Save and Restore here handle reached
            // only, not bonusTaken.
            if (info.reached && !info.bonusTaken) count++;
        }
        return count;
    }

    public static void Save()
    {
        // The ulong counters go as strings because PlayerPrefs stores only int, float and string
        // values.
        PlayerPrefs.SetString("HistoryCount", historyCount.ToString());
        PlayerPrefs.SetString("HistoryCost", historyCost.ToString());
        PlayerPrefs.SetString("Coin", coin.ToString());
        PlayerPrefs.SetString("HistoryCoinCost", historyCoinCost.ToString());
        PlayerPrefs.SetInt("ShareCount", shareCount);
        foreach (MountainInfo info in mountains.Values) PlayerPrefs.SetInt("mountain_" + info.level, info.passed ? 1 : 0);
        foreach (SkillInfo skill in mountSkills.Values)
        {
            PlayerPrefs.SetInt("skill_" + skill.index + "_level", skill.level);
            PlayerPrefs.SetInt("skill_" + skill.index + "_open", skill.isOpen ? 1 : 0);
        }
        foreach (var limit in limits) PlayerPrefs.SetInt("limit_" + limit.Key, limit.Value ? 1 : 0);
        foreach (AchievementInfo info in achievements) PlayerPrefs.SetInt("achievement_" + info.id, info.reached ? 1 : 0);
    }

    /// <summary>
    /// Each key falls back to the value a new game would have when absent.
    /// </summary>
    public static void Restore()
    {
        // A missing key reads as "0"; a stored string that is not a number makes ulong.Parse
        // throw.
        HistoryCount = ulong.Parse(PlayerPrefs.GetString("HistoryCount", "0"));
        HistoryCost = ulong.Parse(PlayerPrefs.GetString("HistoryCost", "0"));
        Coin = ulong.Parse(PlayerPrefs.GetString("Coin", "0"));
        HistoryCoinCost = ulong.Parse(PlayerPrefs.GetString("HistoryCoinCost", "0"));
        ShareCount = PlayerPrefs.GetInt("ShareCount", 0);
        foreach (MountainInfo info in mountains.Values) info.passed = PlayerPrefs.GetInt("mountain_" + info.level, 0) == 1;
        foreach (SkillInfo skill in mountSkills.Values)
        {
            skill.level = PlayerPrefs.GetInt("skill_" + skill.index + "_level", 0);
            // The default is the skill's current isOpen, which on a fresh start is its table
            // value.
            skill.isOpen = PlayerPrefs.GetInt("skill_" + skill.index + "_open", skill.isOpen ? 1 : 0) == 1;
        }
        // Loops over a copy of the keys so it does not enumerate the dictionary it writes into; a
        // missing key reads as 1, still in force.
        foreach (int id in new List<int>(limits.Keys)) limits[id] = PlayerPrefs.GetInt("limit_" + id, 1) == 1;
        foreach (AchievementInfo info in achievements) info.reached = PlayerPrefs.GetInt("achievement_" + info.id, 0) == 1;
    }
}
