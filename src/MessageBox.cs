/*
 * Gives the game one shared box through static calls on the instance that Awake stores; before any
 * box has woken, Show and Hide do nothing. Show puts its line into both the lock label and action,
 * so the same text the player reads decides what OK does after hiding the box.
 */
using UnityEngine;

/// <summary>
/// The info box. For Operate's confirm the 4th line names the tab to switch to: its button ends the
/// running skill and clicks that tab.
/// </summary>
public class MessageBox : MonoBehaviour
{
    static MessageBox instance;
    public UISprite iconSprite;
    public UILabel titleLabel;
    public UILabel descLabel;
    public UILabel lockLabel;
    public Button ok;
    string action;

    void Awake()
    {
        instance = this;
        // Starts hidden; only Show makes it visible.
        Hide();
        ok.eClick += (target) =>
        {
            Hide();
            // Any other line, including Show's default empty one, leaves tab null, and the click
            // only hides the box.
            Button tab = action == "切换至游戏" ? Operate.instance.gameBtn : action == "切换至商店" ? Operate.instance.storeBtn : action == "切换至成就" ? Operate.instance.achiBtn : null;
            if (tab == null)
            {
                return;
            }
            foreach (SkillInfo skill in Factory.mountSkills.Values)
            {
                skill.onUse = false;
            }
            MountainCtr.instance.isUsing = false;
            // Sends OnClick just as a tap would, so the tab's own handler does the switch.
            tab.gameObject.SendMessage("OnClick");
        };
    }

    public static void Hide()
    {
        if (instance != null) instance.gameObject.SetActive(false);
    }

    public static void Show(string icon, string title, string text, string line = "", string button = null)
    {
        if (instance == null) return;
        instance.iconSprite.spriteName = icon;
        instance.titleLabel.text = title;
        instance.descLabel.text = text;
        instance.lockLabel.text = line;
        instance.action = line;
        // Needs a child named "Label" on the button; when button is null the default text is used.
        instance.ok.transform.FindChild("Label").GetComponent<UILabel>().text = button ?? "确定";
        instance.gameObject.SetActive(true);
    }
}
