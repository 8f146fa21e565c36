/*
 * Runs coroutines through the last instance to wake, for code with no MonoBehaviour; Awake must
 * have run first.
 */
using UnityEngine;
using System.Collections;

public class CoroutineSupport : MonoBehaviour {
	static CoroutineSupport instance;
	void Awake() {
		instance = this;
	}
	
	void StartOne(IEnumerator e) {
		StartCoroutine(e);
	}
	
	public static void Start(IEnumerator e) {
		instance.StartOne(e);
	}
}
