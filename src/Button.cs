/*
 * Forwards the OnClick and OnDoubleClick messages it receives to subscribers, passing its own
 * GameObject; the click sound plays only when a click handler is subscribed.
 */
using UnityEngine;

public delegate void ClickCallback(GameObject target);

[RequireComponent (typeof (BoxCollider))]
public class Button : MonoBehaviour {
	
	public event ClickCallback eClick;
	public event ClickCallback eDClick;
	
	void OnClick () {
		if(eClick != null) {
			eClick( gameObject );
			SoundPlay.Click();
		}
	}
	
	void OnDoubleClick () {
		if(eDClick != null) {
			eDClick( gameObject );
		}
	}
}
