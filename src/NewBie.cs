using UnityEngine;

public enum NewBieStep
{
    CLICK_STORE,
    CLICK_ITEM,
    CLICK_STORE1,
    CLICK_CELL,
    CLICK_STORE2,
    CLICK_SKILL,
    CLICK_MOUNTAIN,
    CLICK_ATTMOUNTAIN,
    CLICK_USESKILL,
    CLICK_STORE3,
    CLICK_SHAREWX,
    CLICK_STORE4,
    CLICK_ITEM2,
}

/// <summary>
/// The guide: one pointer per step, indexed by NewBieStep; the pointers of the current step and
/// notification step show.
/// </summary>
public class NewBie : MonoBehaviour
{
    public static NewBieStep step = NewBieStep.CLICK_STORE;
    public static NewBieStep step_notify = NewBieStep.CLICK_STORE1;
    static NewBie instance;
    public GameObject[] pointers;

    void Awake()
    {
        instance = this;
        Redraw();
    }

    public static void Redraw()
    {
        if (instance == null)
        {
            return;
        }
        for (int i = 0; i < instance.pointers.Length; i++)
        {
            instance.pointers[i].SetActive((NewBieStep)i == step || (NewBieStep)i == step_notify);
        }
    }
}
