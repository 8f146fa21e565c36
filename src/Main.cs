/*
 * Restores several subsystems' saved state in Awake, then saves them in the same order every 20
 * seconds and again when the component is disabled. Start also starts background music and logs
 * the player's location from a web lookup.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Main : MonoBehaviour
{
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;
        Factory.Restore();
        Stat.Restore();
        Toy.Restore();
        LastFuck.Restore();
        StoreUI.Restore();
        WeiXin.Restore();
    }

    private void OnDisable()
    {
        Save();
    }

    IEnumerator Start()
    {
        SoundPlay.Background();
        
        yield return null;

        StartCoroutine(AutoSave());

        WWW www = new WWW("http://int.dpool.sina.com.cn/iplookup/iplookup.php?format=json");
        yield return www;

        // Only a successful lookup is parsed and logged. A failed request is ignored.
        if (string.IsNullOrEmpty(www.error))
        {
            JsonData data = JsonMapper.ToObject(new JsonReader(www.text));
            Debug.Log(string.Format("我的位置：{0}{1}省{2}市", (string)data["country"], (string)data["province"], (string)data["city"]));
        }
    }

    void Save()
    {
        Debug.Log("开始保存游戏数据");
        Factory.Save();
        Stat.Save();
        Toy.Save();
        LastFuck.Save();
        StoreUI.Save();
        WeiXin.Save();
    }

    IEnumerator AutoSave()
    {
        while (true)
        {
            // The 20-second interval runs before each save. OnDisable also calls Save, so changes
            // made between ticks are kept.
            yield return new WaitForSeconds(20f);
            Save();
        }
    }
}
