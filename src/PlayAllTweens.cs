using UnityEngine;

public class PlayAllTweens : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
		}
	}
	
	/// <summary>
	/// Resets each tween before playing, so repeated calls restart from the beginning.
	/// </summary>
	public void Play() {
		var tweens = GetComponentsInChildren<UITweener>();
		foreach(var t in tweens) {
			t.Reset();
			t.Play(true);
		}
	}
}
