using UnityEngine;

public class Monster : MonoBehaviour {

	private GameController gameController;

	void Awake(){
		gameController = GameObject.FindGameObjectWithTag (Tags.gcTag).GetComponent<GameController> ();
	}

	/// <summary>
	/// Kills the monster: the kill is counted and the monster goes back to its pool.
	/// </summary>
	public void Hit(int hitCase){
		gameController.killsLastScene++;
		gameObject.SetActive (false);
	}

}
