using UnityEngine;

/// <summary>
/// Put on each sound by SoundPlay: plays it, replays it while looping, and removes the sound's object
/// once a one-shot has played or the sound is stopped.
/// </summary>
public class SoundPlayCtr : MonoBehaviour
{
    bool loop;

    public void Play(bool loop, bool fade)
    {
        this.loop = loop;
        GetComponent<AudioSource>().Play();
    }

    public void Stop(bool fade)
    {
        loop = false;
        GetComponent<AudioSource>().Stop();
        Destroy(gameObject);
    }

    // 音量减弱
    public void turndown()
    {
        GetComponent<AudioSource>().volume *= 0.5f;
    }

    void Update()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source.isPlaying)
        {
            return;
        }
        if (loop)
        {
            source.Play();
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
