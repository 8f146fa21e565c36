// Stand-in for the NGUI plug-in (not the real one): widgets keep their sprite name, text and colour,
// which the start's `screen` prints in place of drawing them; tweens and springs move over frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha = 1;
	public int depth;
}

public class UISprite : UIWidget
{
	public string spriteName;

	// There is no atlas here, so no size to take.
	public void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class EventDelegate
{
	public delegate void Callback();
	Callback callback;
	public EventDelegate(Callback call) { callback = call; }
	public void Execute() { callback(); }
}

/// <summary>
/// Enabled while it plays; at the end it is disabled, then onFinished runs.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	int direction = 1;

	// A tween in a scene waits for a Play call.
	protected UITweener() { enabled = false; }

	public void PlayForward() { direction = 1; enabled = true; }
	public void PlayReverse() { direction = -1; enabled = true; }

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0 : 1;
		Apply(factor);
	}

	void Update()
	{
		factor = Math.Clamp(factor + direction * Time.deltaTime / duration, 0, 1);
		Apply(factor);
		if (factor > 0 && factor < 1) return;
		enabled = false;
		foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
	}

	protected abstract void Apply(float f);
}

public class TweenAlpha : UITweener
{
	public float from, to = 1;
	protected override void Apply(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void Apply(float f) { GetComponent<UIWidget>().color = Color.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Apply(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Apply(float f) { transform.localPosition = from + (to - from) * f; }

	// Plays from where the object is to pos; onFinished is kept.
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tp = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tp.from = go.transform.localPosition;
		tp.to = pos;
		tp.duration = duration;
		tp.PlayForward();
		tp.ResetToBeginning();
		return tp;
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class UIDragScrollView : MonoBehaviour
{
}

/// <summary>
/// Moves its panel to the target over frames, faster with more strength.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = pos + (target - pos) * (1 - (float)Math.Exp(-strength * Time.deltaTime));
		if (Vector3.Distance(transform.localPosition, target) > 1) return;
		transform.localPosition = target;
		enabled = false;
	}
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}
