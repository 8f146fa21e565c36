using UnityEngine;

/// <summary>
/// The mountain tab: one object per level in the scroll view, each with a newflag child.
/// </summary>
public class Mountain : MonoBehaviour
{
    public static Mountain instance;
    public MountainInfo info;
    public bool isMoveMountain = false;
    public UIScrollView scrollView;
    public GameObject[] obj;
    public UILabel levelLabel;

    void Awake()
    {
        instance = this;
        info = Factory.mountains[1];
    }

    // 显示当前山体，播放移山音乐
    public void Redraw()
    {
        levelLabel.text = string.Format("第{0}座山", info.level);
        SoundPlay.MoveMoutain();
    }
}
