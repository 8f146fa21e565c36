using UnityEngine;

/// <summary>
/// The game tab: shows the sons on hand.
/// </summary>
public class GameUI : MonoBehaviour
{
    public static GameUI instance;
    public UILabel total;

    void Awake()
    {
        instance = this;
        Factory.attributeChangeListener += (attr) =>
        {
            Redraw();
        };
        Redraw();
    }

    public void Redraw()
    {
        total.text = Util.StrNumber(Factory.Total);
    }
}
