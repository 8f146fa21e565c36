/*
 * Plays the game's music and sound effects through one static instance. Each Play call creates a
 * child object holding an AudioSource and a SoundPlayCtr, and Stop tells every child controller to
 * stop, so a looping track is changed by stopping everything and playing anew. currSoundType
 * records the looping track, so Background neither restarts itself nor cuts the eating loop. The
 * on/off switch is saved under the sound key in PlayerPrefs. Each clip-specific player returns
 * early when sound is off, when there is no instance, or when its clip field is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundPlay : MonoBehaviour
{
    public enum SoundType
    {
        None,
        Background,
        eat,
        fuck,
        click,
        movemoutain,
    }

    public const float SOUND_MAX = 0.7f;
    private static SoundPlay instance;
    public AudioClip click;
    public AudioClip fuck;
    public AudioClip common;
    public AudioClip eat;
    public AudioClip[] movemoutain;
    public Button on_off;
    public static bool turndown = false;
    private static SoundType currSoundType = SoundType.None;

    private static bool on = true;

    void Awake()
    {
        instance = this;
        on_off.eClick += (target) =>
        {
            // Every toggle saves its new state. Turning sound on starts the background loop;
            // turning it off stops all children.
            on = !on;
            if (on)
            {
                on_off.GetComponent<UISprite>().spriteName = "60100_1";
                Background();
            }
            else
            {
                on_off.GetComponent<UISprite>().spriteName = "60100_2";
                Stop();
            }
            PlayerPrefs.SetInt("sound", on ? 1 : 0);
        };
        // The saved value defaults to 1, so sound starts on.
        on = PlayerPrefs.GetInt("sound", 1) == 1;
        if (on)
        {
            on_off.GetComponent<UISprite>().spriteName = "60100_1";
            Background();
        }
        else
        {
            on_off.GetComponent<UISprite>().spriteName = "60100_2";
            Stop();
        }
    }
    public static void Background()
    {
        if (instance == null || instance.common == null || !on)
        {
            return;
        }
        // If the background or eating loop is already playing, it is left running.
        if (currSoundType == SoundType.Background|| currSoundType == SoundType.eat)
        {
            return;
        }
        Stop();
        currSoundType = SoundType.Background;
        Play(instance.common, true, false);
    }

    public static void Eat()
    {
        if (instance == null || instance.eat == null || !on)
        {
            return;
        }
        Stop();
        currSoundType = SoundType.eat;
        Play(instance.eat,true,false);
    }

    public static void Click()
    {
        if (instance == null || instance.click == null || !on)
        {
            return;
        }
        // One-shot effects neither stop other sounds nor change currSoundType, so they play over
        // the current loop.
        Play(instance.click, false, false);
    }

    public static void Fuck()
    {
        if (instance == null || instance.fuck == null || !on)
        {
            return;
        }
        // After the effect, a 2-second delay picks the next loop: mountain music if a move is
        // running, otherwise the background track.
        Play(instance.fuck, false, false);
        if (Mountain.instance.isMoveMountain)
        {
            instance.StartCoroutine(instance.DelayMoveMountain2());
        }
        else
        {
            instance.StartCoroutine(instance.DelayBackground());
        }
    }

    public static void MoveMoutain()
    {
        // Only stage levels divisible by 5 have music. An unpassed stage plays movemoutain[level/5
        // - 1]; level 15 gives index 2 and level 50 gives index 9. A passed stage plays index 10,
        // and the final stage replaces either with index 11, so the array must hold twelve clips.
        if (instance == null || instance.movemoutain == null || !on || Mountain.instance.info.level%5!=0)
        {
            return;
        }

        Stop();
        if (!Mountain.instance.info.passed)
        {
            int id = Mountain.instance.info.level / 5;
            Play(instance.movemoutain[id-1], true, false);
        }
        else
        {
            Stop();
            instance.DelayMoveMountain();
        }
        if (MountainCtr.instance != null && MountainCtr.instance.isFinal) {
            Stop();
            currSoundType = SoundType.movemoutain;
            Play(instance.movemoutain[11], true, false);
        }

    }

    public static void Stop()
    {
        // Uses instance without a check, so it must not run before Awake.
        currSoundType = SoundType.None;
        foreach (Transform child in instance.transform)
        {
            child.GetComponent<SoundPlayCtr>().Stop(false);
        }
    }
    public static void Play(AudioClip ac, bool bLoop, bool bFade)
    {
        GameObject go = new GameObject(ac.name);
        go.transform.parent = instance.transform;
        AudioSource audioSource = go.AddComponent<AudioSource>();
        SoundPlayCtr ctr = go.AddComponent<SoundPlayCtr>();
        audioSource.clip = ac;
        // Looping clips play at SOUND_MAX (0.7) and one-shots at full volume. The loop flag goes
        // to SoundPlayCtr.Play, while AudioSource.loop stays false.
        if (bLoop)
        {
            audioSource.volume = SOUND_MAX;
        }
        else
        {
            audioSource.volume = 1;
        }

        audioSource.minDistance = 1000;
        audioSource.maxDistance = 1000;
        audioSource.time = 0;
        audioSource.loop = false;
        ctr.Play(bLoop, bFade);

        // 当音乐为背景音乐时，调节声音
        if (ac.Equals(instance.common))
        {
            if (turndown)  // 小于展出时间，碰撞时固定音量到0.1
            {
                audioSource.volume = 0.1f;
            }
            else
            {
                ctr.turndown();  // 大于展出时间，碰撞时音量减弱
            }
        }

        // 移山时，调节声音， 碰撞时音量减弱
        foreach (AudioClip item in instance.movemoutain)
        {
            if (ac.Equals(item))
            {
                ctr.turndown();
            }
        }

    }

    public void DelayMoveMountain()
    {
        if (currSoundType != SoundType.Background || currSoundType != SoundType.movemoutain)
        {
            Play(instance.movemoutain[10], true, false);
        }
    }
    IEnumerator DelayMoveMountain2()
    {
        // Replays mountain music only if the mountain tab is still open after 2 seconds.
        yield return new WaitForSeconds(2);
        if (Operate.State == Operate.STATE.移山)
        {
            MoveMoutain();
        }
    }
    IEnumerator DelayBackground()
    {
        // Cleared first so the Background call after the wait is not skipped by its
        // already-playing check.
        currSoundType = SoundType.None;
        yield return new WaitForSeconds(2);
        if (Operate.State != Operate.STATE.移山)
        {
            Background();
        }
    }
}
