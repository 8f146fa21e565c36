/*
 * Keeps each bomb kind's stats in parallel static tables indexed by type. New draws a kind by
 * weighted random choice from a pool that grows as mountains are passed. Each accessor returns the
 * table entry for an in-range type and a fixed fallback otherwise.
 */
using UnityEngine;

public class BombType {

	public const int BOMB_MAX = 6; // 种类总数

	public int type;
	/// <summary>
	/// This default is the first kind's hitbox; New overwrites it with the chosen kind's entry.
	/// </summary>
	public Vector2 collision = _Collision[0];   // 碰撞区域，设定为 长方形，默认为   20*20

	static string[] _IdleSprite = new string[BOMB_MAX] {"90001_1", "90002_1", "90003_1", "90004_1", "90005_1", "90006_1"};
	static string[][] _MoveSprite = new string[BOMB_MAX][] {
		new string[] {"90001_1"},
		new string[] {"90002_1"},
		new string[] {"90003_1"},
		new string[] {"90004_1"},
		new string[] {"90005_1"},
        new string[] {"90006_1"}
	};
	static string[] _DieSprite = new string[BOMB_MAX] {"90001_4", "90002_4", "90003_5", "90004_4", "90005_5", "90006_5"};
	static float[] _Speed = new float[BOMB_MAX] {50, 120, 70, 90, 50, 150};
	static float[] _HP = new float[BOMB_MAX] {1, 1, 4, 6, 16, 8};
	static float[] _Hurt = new float[BOMB_MAX] {1, 5, 3, 10, 25, 100};
	
	static int[] _weight = new int[BOMB_MAX] {60, 30, 20, 20, 10, 5};
	static Vector2[] _Collision = new Vector2[BOMB_MAX] {new Vector2(20, 20), new Vector2(10, 10), 
		new Vector2(20, 20), new Vector2(20, 80), new Vector2(30, 30), new Vector2(15, 15)};
	
	public static BombType New() {
		BombType bt = new BombType();

		// The pool starts with the first three kinds and gains one for each of mountains 2, 3 and
		// 4 that Factory.mountains holds as passed, so it has at most six kinds.
		int amount = 3;
			if(Factory.mountains.ContainsKey(2) && Factory.mountains[2].passed) ++amount;
			if(Factory.mountains.ContainsKey(3) && Factory.mountains[3].passed) ++amount;
			if(Factory.mountains.ContainsKey(4) && Factory.mountains[4].passed) ++amount;

		int total = 0;
		for(int i = 0; i < amount && i < _weight.Length; ++i) total += _weight[i];
		// Weighted pick: with amount 3 the total is 60+30+20=110, and since integer Random.Range
		// excludes the max, rand 0–59 selects kind 0, 60–89 kind 1 and 90–109 kind 2.
		int rand = Random.Range(0, total);
		int res = 0;
		total = 0;
		for(int i = 0; i < amount && i < _weight.Length; ++i) {
			total += _weight[i];
			if(rand < total ) {
				res = i;
				break;
			}
		}
		
		bt.type = res;
		bt.collision = _Collision[res];

		return bt;
	}

	public string IdleSprite() {
		// The range checks in these accessors use _IdleSprite's length, which equals BOMB_MAX like
		// every table's length.
		if(type < _IdleSprite.Length && type >= 0) return _IdleSprite[type];
		return string.Empty;
	}

	public string[] MoveSprites() {
		if(type < _IdleSprite.Length && type >= 0) return _MoveSprite[type];
		return null;
	}

	public string DieSprite() {
		if(type < _IdleSprite.Length && type >= 0) return _DieSprite[type];
		return string.Empty;
	}

	public float Speed() {
		if(type < _IdleSprite.Length && type >= 0) return _Speed[type];
		return 0f;
	}

	public float HP() {
		if(type < _IdleSprite.Length && type >= 0) return _HP[type];
		return 1;
	}

	public float Hurt() {
		if(type < _IdleSprite.Length && type >= 0) return _Hurt[type];
		return 1;
	}
}
