/*
 * Wires the store tab: the share button goes to Operate.Shot and the activate button opens
 * ChargeDialog. Redraw binds each cell to the SkillItem on its own object. Save and Restore keep
 * the list of viewed ids and every registered SkillItem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The store tab: the skill cells, each with its SkillItem, the share and the activate buttons.
/// </summary>
public class StoreUI : MonoBehaviour
{
    static StoreUI instance;
    // 已查看的道具
    public static List<int> list = new List<int>();
    public SkillCtr[] cells;
    public Button shareBtn;
    public Button activateBtn;

    void Awake()
    {
        instance = this;
        shareBtn.eClick += (target) =>
        {
            Operate.Shot();
        };
        activateBtn.eClick += (target) =>
        {
            ChargeDialog.Show(ChargeSku.ActivateLevel);
        };
    }

    public static void Redraw()
    {
        if (instance == null)
        {
            return;
        }
        foreach (SkillCtr cell in instance.cells)
        {
            cell.item = cell.GetComponent<SkillItem>();
        }
    }

    public static void Save()
    {
        // Joins the ids with commas, so [3, 7] is saved as "3,7" and an empty list as "".
        PlayerPrefs.SetString("storeList", string.Join(",", list));
        foreach (SkillItem item in Factory.skillitems.Values) item.Save();
    }

    public static void Restore()
    {
        list = new List<int>();
        foreach (string s in PlayerPrefs.GetString("storeList", "").Split(','))
        {
            // Split on "" yields one empty piece, which this skips, so a fresh start restores an
            // empty list.
            if (s != "") list.Add(int.Parse(s));
        }
        foreach (SkillItem item in Factory.skillitems.Values) item.Restore();
    }
}
