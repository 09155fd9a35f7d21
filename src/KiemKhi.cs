/*
 * Moves along x at speed each time it is enabled, and deactivates once no camera renders it.
 */
using UnityEngine;

public class KiemKhi : MonoBehaviour {

	public int loaiKiemKhi;
	public float speed;
	public float offsetX;
	private Rigidbody2D rigid2D;

	void Awake () {
		rigid2D = GetComponent<Rigidbody2D> ();
	}

	public void InsertIntoQueue(int loai){
		gameObject.SetActive (false);
	}
	
	void OnEnable(){
		rigid2D.velocity = new Vector2 (speed, 0);
	}

	void OnBecameInvisible(){
		gameObject.SetActive (false);
	}

}
