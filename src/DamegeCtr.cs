/*
 * Moves its object over 0.4 s to one of four random MountainCtr hpUp points, then to the matching
 * hpDown point, then destroys it. Each step swaps the tween's finish callback to chain the next
 * one.
 */
using UnityEngine;

public class DamegeCtr : MonoBehaviour
{

    public static int RandomPointIndex
    {
        // Integer Random.Range excludes 4, giving 0–3, so hpUp and hpDown each need at least four
        // entries.
        get { return Random.Range(0, 4); }
    }

    int pointIndex;

    public void Begin()
    {
        pointIndex = RandomPointIndex;
		gameObject.GetComponent<TweenPosition>().onFinished.Clear();
		gameObject.GetComponent<TweenPosition>().onFinished.Add( new EventDelegate( new EventDelegate.Callback( Finished )));
        TweenPosition.Begin(this.gameObject, 0.4f, MountainCtr.instance.hpUp[pointIndex]);
        gameObject.GetComponent<TweenPosition>().enabled = true;
    }

	public void Finished()
	{
		gameObject.GetComponent<TweenPosition>().onFinished.Clear();
		gameObject.GetComponent<TweenPosition>().onFinished.Add( new EventDelegate( new EventDelegate.Callback( Hide ) ) );
		TweenPosition.Begin(this.gameObject, 0.4f, MountainCtr.instance.hpDown[pointIndex]);
		gameObject.GetComponent<TweenPosition>().enabled = true;
	}    

	// 自注销
	public void Hide()
    {
        Destroy(this.gameObject);
    }
}
