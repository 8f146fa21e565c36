/*
 * Fills the sibling rewarddesc label from this object's sprite name. Three specific sprites get
 * the attack, crit-damage or production reward text, and any other sprite gets the coin-bonus
 * text. The label is then hidden until this object is pressed.
 */
using UnityEngine;

public class RewardDesc : MonoBehaviour {

    private UISprite desc;

	// Use this for initialization
	void Start () {
        desc = transform.parent.Find("rewarddesc").gameObject.GetComponent<UISprite>();

        if (gameObject.GetComponent<UISprite>().spriteName.Equals("21045_5"))
        {
            desc.GetComponentInChildren<UILabel>().text = "奖励:子孙攻击力永久提升";
        }
        else if (gameObject.GetComponent<UISprite>().spriteName.Equals("21040"))
        {
            desc.GetComponentInChildren<UILabel>().text = "奖励:子孙暴击伤害提高";
        }
        else if (gameObject.GetComponent<UISprite>().spriteName.Equals("10045"))
        {
            desc.GetComponentInChildren<UILabel>().text = "奖励:子孙生产速度永久提升";
        }
        else
        {
            desc.GetComponentInChildren<UILabel>().text = "奖励:金币加成（个）";
        }

        desc.gameObject.SetActive(false);
	}
	
    void OnPress(bool isPress) { 
    
        // NGUI sends true on press and false on release, so the description is visible only while
        // the object is held.
        desc.gameObject.SetActive(isPress);
    }
}
