/*
 * Shows one mountain skill in the store and runs its purchase flow. Assigning item redraws the
 * cell. A click opens either info or a buy dialog whose OnBuy callback raises the owned count,
 * copies it to the Factory.mountSkills level and sets isBuy. The next Redraw can then reopen the
 * dialog for the following level, or switch to info once the maximum is reached. Once onlyShow is
 * true, clicks show info only and Redraw stops after the name and icon.
 */
using UnityEngine;

public class SkillCtr : MonoBehaviour
{
    private SkillItem _item;
    public SkillItem item
    {
        get { return _item; }
        set
        {
            _item = value;
            Redraw();
        }
    }

    public UISprite icon;
    public GameObject lockFlag;
    public GameObject arraw;
    public GameObject newFlag;
    public UILabel level;
    public bool onlyShow = false;// 点击时是否只是展示
    //加入该变量是因为 只有当发生交易时才去判断是否达到最大等级了，而不是每次进入商店界面时判断是否到达最大等级了 
	public bool isBuy = false;// 是否购买了该技能

    // Use this for initialization
    void Awake()
    {
        gameObject.GetComponent<UISprite>().depth = 1;
        // Checks in order: info-only mode, then the lock, then whether another level can be
        // bought. The dialog offers level + 1 and calls OnBuy on purchase.
        GetComponent<Button>().eClick += (target) =>
            {
                Debug.Log("技能"+item.index+"的LV："+Factory.mountSkills[item.index].level);
                if (onlyShow)
                {
                    MessageBox.Show(item.spriteName, item.itemName, item.desc);
                    return;
                }
                if (lockFlag.activeInHierarchy)
                {
                    MessageBox.Show(item.spriteName, item.itemName, item.desc, item.lockDesc);
                    return;
                }
                if (item.count < Factory.mountSkills[item.index].maxLevel)
                {
                    if (item.costType == CostType.RMB)
                    {
						//当要购买技能时，只显示购买详情 ，isBuy仍为false(表示技能未购买)
                        BuyDialog.Show(item.spriteName, item.itemName, (long)item.cost, Factory.mountSkills[item.index].level + 1, item.desc, OnBuy);
                    }
                    else if (item.costType == CostType.Coin)
                    {
                        BuyDialog.ShowCoin(item.spriteName, item.itemName, (long)item.cost, Factory.mountSkills[item.index].level + 1, item.desc, OnBuy);
                    }
                }
                else
                {
                    // At maximum level the cell becomes info-only for good.
                    onlyShow = true;
                    MessageBox.Show(item.spriteName, item.itemName, item.desc);
                }
                item.isNew = false;
                Redraw();
            };
    }

    public void Redraw()
    {
        name = item.itemName;
        icon.spriteName = item.spriteName;
		
		// Info-only cells keep their last lock, level and new-flag display.
		if( onlyShow ){
			return;
		}
		
		// 道具处于可购买状态时，点击购买即可购买
        if (item.count < Factory.mountSkills[item.index].maxLevel && isBuy)
        {
            if (item.costType == CostType.RMB)
            {
                //当要购买技能时，只显示购买详情 ，isBuy仍为false(表示技能未购买)
                BuyDialog.Show(item.spriteName, item.itemName, (long)item.cost, Factory.mountSkills[item.index].level + 1, item.desc, OnBuy);
            }
            else if (item.costType == CostType.Coin)
            {
                BuyDialog.ShowCoin(item.spriteName, item.itemName, (long)item.cost, Factory.mountSkills[item.index].level + 1, item.desc, OnBuy);
            }
        }
        else if (item.count == Factory.mountSkills[item.index].maxLevel && isBuy) {
            onlyShow = true;
            BuyDialog.Hide();                                    //不管购买这一技能时是否会出现对话框(钱不够时好像不会用出现这框框)，只要点击了这技能，就会出现对话框
            MessageBox.Show(item.spriteName, item.itemName, item.desc);
			
        }
		// Cleared so that later redraws, such as from the item setter, do not reopen the dialog.
		isBuy = false;	//该属性只在购买时起效涉及
		
        if (Factory.mountSkills[item.index].isOpen)
        {
            lockFlag.SetActive(false);
        }
        else {
            lockFlag.SetActive(item.IsLock);
        }
        level.text = string.Format("LV:{0}", Factory.mountSkills[item.index].level);
        // Owning at least one level shows the LV label and clears the new mark. newFlag appears
        // only for new, unlocked skills.
        level.gameObject.SetActive(item.count>0);
        if (item.count > 0)
        {
            item.isNew = false;
        }
        newFlag.SetActive(item.isNew && !item.IsLock);
    }

    void OnBuy()
    {
		// Must be set before the Redraw at the end, which acts on it.
		isBuy = true;
		
        // Adds the price to the matching lifetime spending total, then raises count, clamped to
        // maxLevel.
        if (item.costType == CostType.Coin)
        {
            Factory.HistoryCoinCost += (ulong)item.cost;
        }
        else if (item.costType == CostType.RMB)
        {
            Factory.HistoryCost += (ulong)item.cost;
        }
        item.count++;
        if (item.count > Factory.mountSkills[item.index].maxLevel)
        {
            item.count = Factory.mountSkills[item.index].maxLevel;
        }

        // Buying this named skill at the CLICK_SKILL tutorial step opens skill 1000 and moves the
        // tutorial to CLICK_MOUNTAIN, which Operate's mountain tab checks.
        if (item.itemName.Equals("神之左手") && NewBie.step == NewBieStep.CLICK_SKILL)
        {
            Factory.mountSkills[1000].isOpen = true;
            NewBie.step = NewBieStep.CLICK_MOUNTAIN;
            NewBie.Redraw();
        }

        // The level is synced before the redraws, so the LV label and the dialog's offered level
        // reflect the purchase. UpdateStoreFlag no longer counts this skill as unowned.
        Factory.mountSkills[item.index].level = item.count;
        StoreUI.Redraw();
        Operate.UpdateStoreFlag();
        Redraw();
        Factory.CheckAchievement();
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
