using UnityEngine;

/// <summary>
/// A store prop; registers itself in Factory.items as SkillItem does, and stays locked while the
/// Factory limit it names is in force.
/// </summary>
public class Item : MonoBehaviour
{
    public int index;
    public int limit = 0;           // 0 names no limit
    public bool Visial = true;      // 是否显示
    [HideInInspector]
    public int count = 0;

    public bool IsLock
    {
        get { return limit != 0 && Factory.IsLimit(limit); }
    }

    string Key
    {
        get { return string.Format("item_{0}", index); }
    }

    public void Save()
    {
        PlayerPrefs.SetInt(Key + "_count", count);
    }

    public void Restore()
    {
        count = PlayerPrefs.GetInt(Key + "_count", 0);
    }

    void Awake()
    {
        Restore();
        if (Factory.items.ContainsKey(index))
        {
            Debug.LogError(string.Format("道具{0}的index重复了", index));
        }
        else
        {
            Factory.items.Add(index, this);
        }
    }
}
