/*
 * Runs one bomb. Init picks a random BombType, fades the sprite in, and tweens it from its spawn
 * point toward a target at that type's speed while a looping coroutine cycles its move frames.
 * Attacked takes damage off hp; Blast stops the frame loop, then shows the die sprite and fades
 * out. Init must run before Attacked or Blast, because it sets the sprite, type and hp they use.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour {

	UISprite sprite;
	public BombType type;
	Vector3 pos;
	public Rect rect;
	bool blasted = false;
	float hp;

	public float time = 0.2f;

	void Start () {
	}

	void Update () {
	}

	void Scale() {
		sprite.MakePixelPerfect();
	}
	
	public void Init(Vector3 pos, Vector3 to, Rect rect) {
		type = BombType.New();
		blasted = false;
		this.pos = pos;
		this.rect = rect;
		hp = type.HP();
		
		sprite = GetComponent<UISprite>();
		sprite.spriteName = type.IdleSprite();
		Scale();

		// local pos = parent原坐标 + parent scale*自己的localpos
		//注意这里计算 localpos,不是worldpos 。取决于panel layer
		transform.localPosition = pos; 
		GetComponent<UISprite>().alpha = 0;
		GetComponent<TweenAlpha>().ResetToBeginning();
		GetComponent<TweenAlpha>().PlayForward();

		// The tween duration is distance divided by speed, so 300 units at speed 50 takes 6
		// seconds.
		StartCoroutine(ShootOut(to, Vector3.Distance(pos, to) / type.Speed()));
	}
	
	IEnumerator ShootOut(Vector3 to, float duration) {
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = pos;
		tp.to = to;
		tp.duration = duration;
		tp.ResetToBeginning();
		tp.PlayForward();
		// Move is started by name so that Blast's StopCoroutine("Move") can stop it.
		StartCoroutine("Move");

		while(tp.enabled) yield return null;
	}

	IEnumerator Move() {
		while(true) {
			string[] sprites = type.MoveSprites();
			foreach(string s in sprites) {
				sprite.spriteName = s;
				Scale();
				yield return new WaitForSeconds((sprites.Length > 2) ? time/2 : time);
			}
		}
	}

	//  如果hp < 0 ,炸死  ，返回true , 否则 ，返回 false
	public bool Attacked(float attHp) {
		hp -= attHp;
		// Death needs hp strictly below zero: hp 1 hit for 1 leaves 0, and the bomb survives.
		return (hp < 0);
	}

	public void Blast() {
		blasted = true;
		StopCoroutine("Move");
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine("Die");
		}
	}
	
	IEnumerator Die() {
		sprite.spriteName = type.DieSprite();
		GetComponent<TweenPosition>().enabled = false;
		Scale();
		yield return new WaitForSeconds(0.3f);

		TweenAlpha ta = GetComponent<TweenAlpha>();
		ta.PlayReverse();
		while(ta.enabled) yield return null;
	}
}
