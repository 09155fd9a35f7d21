/*
 * Deactivates its object one second after each enabling.
 */
using UnityEngine;

public class HieuUngNhay : MonoBehaviour {

	[HideInInspector] public StickHero stickHero;

	void OnEnable(){
		Invoke("EnQueue", 1.0f);
	}

	public void EnQueue(){
		gameObject.SetActive (false);
	}

}
