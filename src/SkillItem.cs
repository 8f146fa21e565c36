/*
 * Holds one mountain skill's store data: name, sprite, index and lock text. Price, cost type, lock
 * state and description are read live from Factory.mountSkills[index]. The owned count and new
 * mark persist in PlayerPrefs and are restored in Awake before the item registers itself in
 * Factory.skillitems under its index. desc describes the next level for purchase dialogs;
 * currentdesc describes the level now owned.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour
{
    public string itemName; // 名称
    public string spriteName;// 图片
    public int index;
    public string lockDesc;
    public CostType costType
    {
        get
        {
            return Factory.mountSkills[index].type;
        }
    }
    public float cost
    {
        get
        {
            // RMB skills cost manCost; every other type costs coinCost.
            return Factory.mountSkills[index].type == CostType.RMB ? Factory.mountSkills[index].manCost : Factory.mountSkills[index].coinCost;
        }
    }

    public string desc
    {
        get
        {
			return ChangeSkillDesc( index );
        }
    }
	
	public string currentdesc 
	{
        get
        {
			return currentDesc( index );
        }
    }

    [HideInInspector]
    public int count = 0;
    public int preAmount = 1;
    public bool isNew = true;

    public void Save()
    {
        // Keys are skillItem_{index}_count and skillItem_{index}_new, so index 1002 writes
        // skillItem_1002_count.
        PlayerPrefs.SetInt(Key + "_count", count);
        PlayerPrefs.SetInt(Key + "_new", isNew ? 1 : 0);
    }

    public void Restore()
    {
        // Missing keys give count 0 and isNew true, which is a fresh, unowned skill.
        count = PlayerPrefs.GetInt(Key + "_count", 0);
        isNew = PlayerPrefs.GetInt(Key + "_new", 1) == 1;
    }

    string Key
    {
        get
        {
            return string.Format("skillItem_{0}", index);
        }
    }

    void Awake()
    {
        // Restores saved values before registering. A duplicate index logs both names, and the
        // second item stays out of Factory.skillitems, though it has still restored its own saved
        // values.
        Restore();
        if (Factory.skillitems.ContainsKey(index))
        {
            Debug.LogError(string.Format("{0}和{1}的index重复了", itemName, Factory.skillitems[index].itemName));
        }
        else
        {
            Factory.skillitems.Add(index, this);
        }

    }

    public bool IsLock
    {
        get
        {
            // Locked while Factory.mountSkills[index].isOpen is false.
            return !Factory.mountSkills[index].isOpen;
        }
    }

	// 修改技能说明
    private string ChangeSkillDesc(int index) {
		string desc = string.Empty;
		// The value 1 previews the next level; 0 at maximum makes the text show the top level.
		// With count 3 and maxLevel 10, the values come from GetSkillValue(4).
		int changeLevel = ((count == Factory.mountSkills[index].maxLevel)? 0:1);
		
        // Called with the item's own index. An index not listed gives an empty string.
        switch (index)
        {
            case 1000:                                   // 神之左手
				desc = string.Format("自动攻击山体，每秒攻击{0}次，持续{1}秒。冷却时间{2}分钟。等级提升可增加每秒攻击次数。消耗金币可立即冷却该技能。",Factory.mountSkills[index].GetSkillValue(count + changeLevel), Factory.mountSkills[index].duration,Factory.mountSkills[index].timeCost);
                break;
            case 1001:                                   // 神赐神力
				desc = string.Format("子孙攻击力提升{0}倍，持续{1}秒。冷却时间{2}分钟。等级提升可增加提升倍数。消耗金币可立即冷却该技能。",Factory.mountSkills[index].GetSkillValue(count + changeLevel), Factory.mountSkills[index].duration,Factory.mountSkills[index].timeCost);
                break;
            case 1002:                                   // 添加暴击
                // Beyond level 10 the text switches to a fixed 50% crit rate plus crit damage. The
                // skill value is multiplied by 100 to show a percent.
                if ( (count + changeLevel) > 10 ) {
                    desc = string.Format("子孙攻击山体的暴击率提升50%，暴击伤害提升{0}%，持续{1}秒。冷却时间{2}分钟。等级提升可增加提升倍数。消耗金币可立即冷却该技能。", Factory.mountSkills[index].GetSkillValue(count + changeLevel) * 100, Factory.mountSkills[index].duration, Factory.mountSkills[index].timeCost);
                } else {
                    desc = string.Format("子孙攻击山体的暴击率提升{0}%，持续{1}秒。冷却时间{2}分钟。等级提升可增加提升倍数。消耗金币可立即冷却该技能。", Factory.mountSkills[index].GetSkillValue(count + changeLevel)* 100,Factory.mountSkills[index].duration, Factory.mountSkills[index].timeCost);
                }
                break;
            case 1003:                                // 继续繁殖
				desc = string.Format("默念咒语，得策神祝福，子孙每秒繁殖速度提升{0}倍，持续{1}秒。冷却时间{2}分钟。等级提升可增加提升倍数。消耗金币可立即冷却该技能。", Factory.mountSkills[index].GetSkillValue(count+changeLevel), Factory.mountSkills[index].duration, Factory.mountSkills[index].timeCost);
                break;
            case 1004:
				// For 1004 and 1005 the preview subtracts 60 from timeCost unless at maximum, and
				// shows 600 before the first level. A timeCost of 540 below maximum shows 480.
				desc = string.Format("使接下来使用的1个技能效果翻倍，冷却时间{0}分钟。等级提升可减少技能冷却时间。", (Factory.mountSkills[index].level > 0) ? (Factory.mountSkills[index].timeCost - 60 * changeLevel) : 600 );
                break;
            case 1005:
				desc = string.Format("使最后使用的1个技能马上冷却，冷却时间{0}分钟。等级提升可减少技能冷却时间。", (Factory.mountSkills[index].level > 0) ? (Factory.mountSkills[index].timeCost - 60 * changeLevel) : 600 );
                break;
            default:
                break;
        }
        return desc;
	}
	
	public string currentDesc( int index ) {
		string desc = string.Empty;
		
        // Same texts as ChangeSkillDesc, but using the current skillValue with no next-level
        // preview.
        switch (index)
        {
            case 1000:                                   // 神之左手
				desc = string.Format( "自动攻击山体，每秒攻击{0}次，持续{1}秒。冷却时间{2}分钟。等级提升可增加每秒攻击次数。消耗金币可立即冷却该技能。",Factory.mountSkills[index].skillValue, Factory.mountSkills[index].duration,Factory.mountSkills[index].timeCost);
                break;
            case 1001:                                   // 神赐神力
				desc = string.Format("子孙攻击力提升{0}倍，持续{1}秒。冷却时间{2}分钟。等级提升可增加提升倍数。消耗金币可立即冷却该技能。",Factory.mountSkills[index].skillValue, Factory.mountSkills[index].duration,Factory.mountSkills[index].timeCost);
                break;
            case 1002:                                   // 添加暴击
                // Here the threshold compares count itself, and the upper branch uses
                // GetSkillValue(count) rather than skillValue.
                if ( count > 10 ) {
                    desc = string.Format("子孙攻击山体的暴击率提升50%，暴击伤害提升{0}%，持续{1}秒。冷却时间{2}分钟。等级提升可增加提升倍数。消耗金币可立即冷却该技能。", Factory.mountSkills[index].GetSkillValue(count) * 100, Factory.mountSkills[index].duration, Factory.mountSkills[index].timeCost);
                } else {
                    desc = string.Format("子孙攻击山体的暴击率提升{0}%，持续{1}秒。冷却时间{2}分钟。等级提升可增加提升倍数。消耗金币可立即冷却该技能。", Factory.mountSkills[index].skillValue * 100,Factory.mountSkills[index].duration, Factory.mountSkills[index].timeCost);
                }
				break;
            case 1003:                              // 继续繁殖
				desc = string.Format("默念咒语，得策神祝福，子孙每秒繁殖速度提升{0}倍，持续{1}秒。冷却时间{2}分钟。等级提升可增加提升倍数。消耗金币可立即冷却该技能。",Factory.mountSkills[index].skillValue, Factory.mountSkills[index].duration, Factory.mountSkills[index].timeCost);
				break;
            case 1004:
				// Shows timeCost unchanged, or 600 before the first level.
				desc = string.Format("使接下来使用的1个技能效果翻倍，冷却时间{0}分钟。等级提升可减少技能冷却时间。",(Factory.mountSkills[index].level > 0)? Factory.mountSkills[index].timeCost:600);
				break;
            case 1005:
				desc = string.Format("使最后使用的1个技能马上冷却，冷却时间{0}分钟。等级提升可减少技能冷却时间。",(Factory.mountSkills[index].level > 0)? Factory.mountSkills[index].timeCost:600);
				break;
            default:
                break;
        }
        return desc;
	}

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
