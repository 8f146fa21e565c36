/*
 * Drives the main tab bar. Five buttons switch between the game, store, system, achievement and
 * mountain panels through the static State property, whose setter redraws the panels and button
 * tints and resets the shared scroll view. Awake must run before anything sets State, because the
 * setter goes through the static instance that Awake assigns. The tab handlers also advance
 * tutorial steps, refuse to switch while a mountain skill is in use, and scroll the mountain view
 * to the current stage. Static helpers keep the store and achievement badges in step with Factory
 * data and take a delayed screenshot for WeChat sharing.
 */
using System.Collections;
using UnityEngine;

public class Operate : MonoBehaviour
{
    public Button gameBtn;
    public Button storeBtn;
    public Button systemBtn;
    public Button achiBtn;
    public Button mountainBtn;
    public GameObject gameUI;
    public GameObject storeUI;
    public GameObject systemUI;
    public GameObject achiUI;
    public GameObject mountainUI;
    public UIDragScrollView mainDragScrollView;

    public GameObject eatFlag;      // 吃屎标记
    public GameObject storeFlag;    // 商店标记
    public GameObject achiFlag;     // 成就标记
    public UILabel achiHitCount;    // 成就可领取数
    

    // 游戏状态
    public static int HitCount = 0;
    /// <summary>
    /// 无 is the default value of _state, so the first assignment in Awake always counts as a change
    /// and redraws.
    /// </summary>
    public enum STATE
    {
        无,
        游戏,
        商店,
        系统,
        成就,
        移山,
    }
    private static STATE _state;
    public static STATE State
    {
        get { return _state; }
        set
        {
            // Setting the current value again skips Redraw but still resets the scroll view. A new
            // value redraws the panels and then resets it. Both paths use instance with no null
            // check, so State must not be set before Awake.
            if (_state == value)
            {
                instance.ResetScrollView();
                return;
            }
            _state = value;
            instance.Redraw();
            instance.ResetScrollView();
        }
    }

    public static Operate instance;
    void Awake()
    {
        // Must be assigned before the State assignment below, since the setter calls
        // instance.Redraw.
        instance = this;

        // Refreshes the achievement badge whenever Factory reports a reached achievement.
        Factory.achievementListener += OnAchievementReach;
        State = STATE.游戏;
		
		// 选项卡切换，这里需要判断状态
        gameBtn.eClick += (target) =>
        {
            // While a mountain skill is active, the switch is refused and a confirmation box is
            // shown instead, so the tab stays as it was.
            if (MountainCtr.instance != null && MountainCtr.instance.isUsing) { 
                MessageBox.Show("40045", "警告", "切换界面将使技能失效，确定切换？", "切换至游戏", "确定离开");
                return;
            }
            State = STATE.游戏;

            if (GameUI.instance != null)
            {
                GameUI.instance.Redraw();
            }
        };
		
		// 同上
        storeBtn.eClick += (target) =>
        {
            // Store clicks move the tutorial forward. Each check looks at step or step_notify and,
            // if it waits for a store click, moves it to the next step.
            if (NewBie.step == NewBieStep.CLICK_STORE)
            {
                NewBie.step = NewBieStep.CLICK_ITEM;
            }
            if (NewBie.step_notify == NewBieStep.CLICK_STORE1)
            {
                NewBie.step_notify = NewBieStep.CLICK_CELL;
            }
            if (NewBie.step == NewBieStep.CLICK_STORE2)
            {
                NewBie.step = NewBieStep.CLICK_SKILL;
            }
            if (NewBie.step == NewBieStep.CLICK_STORE3)
            {
                NewBie.step = NewBieStep.CLICK_SHAREWX;
            }
            if (NewBie.step_notify == NewBieStep.CLICK_STORE4)
            {
                NewBie.step_notify = NewBieStep.CLICK_ITEM2;
            }
            if (MountainCtr.instance != null && MountainCtr.instance.isUsing)
            {
                MessageBox.Show("40045", "警告", "切换界面将使技能失效，确定切换？", "切换至商店", "确定离开");
                return;
            }
            // Records every currently new, unlocked item as seen before the store opens, which
            // clears the store badge.
            MarkAll();
            State = STATE.商店;
            StoreUI.Redraw();
            ResetScrollView();
        };
		
		// 同上
        systemBtn.eClick += (target) =>
        {
            State = STATE.系统;
        };
		
		// 同上
        achiBtn.eClick += (target) =>
        {
            if (MountainCtr.instance != null && MountainCtr.instance.isUsing) {
                MessageBox.Show("40045", "警告", "切换界面将使技能失效，确定切换？", "切换至成就", "确定离开");
                return;
            }
            Debug.Log(Stat.GetFuckCount());
            State = STATE.成就;
        };
		
		// 同上
        mountainBtn.eClick += (target) =>
        {
            // The tutorial branches here. If skill 1000 is still closed, the player is sent to
            // attack the mountain; otherwise the player is sent to use the skill.
            if (NewBie.step == NewBieStep.CLICK_MOUNTAIN && !Factory.mountSkills[1000].isOpen)
            {
                NewBie.step = NewBieStep.CLICK_ATTMOUNTAIN;
            }
            if (NewBie.step == NewBieStep.CLICK_MOUNTAIN && Factory.mountSkills[1000].isOpen)
            {
                NewBie.step = NewBieStep.CLICK_USESKILL;
            }
            // The tab is ignored while a mountain move is already running.
            if (Mountain.instance.isMoveMountain)
            {
                return;
            }
			
            // 进行任务山体重新定位
            foreach (MountainInfo item in Factory.mountains.Values)
            {
                if (item.level == 1 && !item.passed)
                {
                    Mountain.instance.info = item;
                }
                if (item.level > 1 && item.level < 50 && !item.passed && item.GetPre().passed)
                {
                    Mountain.instance.info = item;
                    // Levels are grouped in blocks of five, each block 400 units wide, with an
                    // offset of -155. Level 7 gives 7/5 = 1, so x = -555. Level 10 would give 2,
                    // but as a multiple of 5 it subtracts one and also lands on -555. Level 11
                    // gives -955.
                    if (Mountain.instance.info.level % 5 != 0)
                    {
                        SpringPanel.Begin(Mountain.instance.scrollView.gameObject, new Vector3(-155 + Mountain.instance.info.level / 5 * -400, 0, 0), 5);
                    }
                    else 
                    {
                        SpringPanel.Begin(Mountain.instance.scrollView.gameObject, new Vector3(-155 + (Mountain.instance.info.level / 5 - 1) * -400, 0, 0), 5);
                    }
                }
                if (item.level == 50 && !item.passed && item.GetPre().passed)
                {
                    Mountain.instance.info = item;
                    // Level 50 fits the same rule: -155 + 9 × -400 = -3755.
                    SpringPanel.Begin(Mountain.instance.scrollView.gameObject, new Vector3(-3755, 0, 0), 5);
                }
            }

            // 重置所有技能的状态为未开始
            if (MountainCtr.instance != null) {
                for (int i=1000;i<=1003;i++) {
                    Factory.mountSkills[i].onUse = false;
                }
                MountainCtr.instance.isCalculate = true;
                MountainCtr.instance.isUsing = false;
            }

            SoundPlay.Stop();
            // obj is zero-based, so level n uses entry n - 1. Its newflag child is hidden once the
            // stage is opened.
            Mountain.instance.obj[Mountain.instance.info.level - 1].transform.Find("newflag").gameObject.SetActive(false);
            Mountain.instance.Redraw();
            State = STATE.移山;
        };

        // 适配iphone X
        float ratio = (float)Screen.width / Screen.height;
        if (ratio < 1.0f * 2 / 3)
        {
            gameBtn.transform.localPosition = new Vector3(ratio * 960 / 640 * gameBtn.transform.localPosition.x, gameBtn.transform.localPosition.y, gameBtn.transform.localPosition.z);
            storeBtn.transform.localPosition = new Vector3(ratio * 960 / 640 * storeBtn.transform.localPosition.x, storeBtn.transform.localPosition.y, storeBtn.transform.localPosition.z);
            achiBtn.transform.localPosition = new Vector3(ratio * 960 / 640 * achiBtn.transform.localPosition.x, achiBtn.transform.localPosition.y, achiBtn.transform.localPosition.z);
            systemBtn.transform.localPosition = new Vector3(ratio * 960 / 640 * systemBtn.transform.localPosition.x, systemBtn.transform.localPosition.y, systemBtn.transform.localPosition.z);
        }
    }

    void Start()
    {
        // Run in Start so that components that register in Awake, such as SkillItem adding itself
        // to Factory.skillitems, are already present.
        UpdateStoreFlag();
        UpdateAchiFlag();
    }

    void Redraw()
    {
        // Only the panel matching State stays active. Main-view dragging is turned off on the
        // mountain tab, and every unselected tab button is tinted gray.
        gameUI.SetActive(State == STATE.游戏);
        storeUI.SetActive(State == STATE.商店);
        systemUI.SetActive(State == STATE.系统);
        achiUI.SetActive(State == STATE.成就);
        mountainUI.SetActive(State == STATE.移山);

        // 移山界面关闭滑动
        mainDragScrollView.enabled = !(State == STATE.移山);

        // update buttons
        SetGray(gameBtn, !(State == STATE.游戏));
        SetGray(storeBtn, !(State == STATE.商店));
        SetGray(systemBtn, !(State == STATE.系统));
        SetGray(achiBtn, !(State == STATE.成就));
        SetGray(mountainBtn, !(State == STATE.移山));
        NewBie.Redraw();
    }

    public void ResetScrollView()
    {
        // Always resets the scroll view found above gameUI, whichever tab is current.
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameUI.gameObject);
        sv.ResetPosition();
    }

	// 按钮设置为灰色
    void SetGray(Button button, bool gray = true)
    {
        // The selected button keeps a white tint; all others are darkened to 40% gray.
        if (gray == false)
        {
            button.GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            button.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f);
        }
    }

	// 显示吃屎提示
    public static void EatFlag(bool show = true)
    {
        // The static helpers return quietly when no Operate instance exists yet.
        if (instance == null)
        {
            return;
        }
        instance.eatFlag.SetActive(show);
    }

    // 更新商店提示
    public static void UpdateStoreFlag()
    {
        if (instance == null)
        {
            return;
        }
        foreach (Item item in Factory.items.Values)
        {
            // The badge shows when any unlocked, visible item is unowned and not yet in
            // StoreUI.list, or when any unlocked skill is unowned. It stops at the first match;
            // with no match it is hidden.
            if (!item.IsLock && item.Visial && item.count == 0 && !StoreUI.list.Contains(item.index))
            {
                instance.storeFlag.SetActive(true);
                return;
            }
        }
        foreach(SkillItem iterSkillItem in Factory.skillitems.Values ){
            if ( !iterSkillItem.IsLock && iterSkillItem.count == 0) {
                instance.storeFlag.SetActive(true);
                return;
            }
        }
        instance.storeFlag.SetActive(false);
    }

    // 更新成就提示
    public static void UpdateAchiFlag()
    {
        if (instance == null)
        {
            return;
        }
        // The badge shows only for a count above zero, but the label is written even at zero.
        HitCount = Factory.GetAchievementBounsCount();
        instance.achiFlag.SetActive(HitCount > 0);
        instance.achiHitCount.text = HitCount.ToString();
    }

    public static void Shot()
    {
        if (instance == null)
        {
            return;
        }
        // Switches to the game tab first; the coroutine takes the screenshot half a second later.
        State = STATE.游戏;
        if (GameUI.instance != null)
        {
            GameUI.instance.Redraw();
        }
        
        instance.StartCoroutine(instance._Shot());
    }

    // 0.5s后截图，分享微信
    IEnumerator _Shot()
    {
        yield return new WaitForSeconds(.5f);
        // Factory.Total is truncated to a whole number for the share call.
        long total = (long)Factory.Total;
        WeiXin.Show(Util.ScreenShot(),total);
    }

    public static void MarkAll() {
        // Adds each badge-worthy item to StoreUI.list so that UpdateStoreFlag skips it later.
        // Unowned skills are not recorded here, so a later UpdateStoreFlag can raise the badge
        // again.
        foreach (var item in Factory.items.Values) {
            if (!item.IsLock && item.Visial  && item.count == 0 && !StoreUI.list.Contains(item.index)) {
                StoreUI.list.Add(item.index);
            } 
        }
        instance.storeFlag.SetActive(false);
    }

    void OnAchievementReach(AchievementInfo info)
    {
        UpdateAchiFlag();
    }
}
