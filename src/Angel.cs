/*
 * Moves a companion object through three states each frame. APPEAR flies it from a spawn point
 * left of the camera to a fixed spot above-left of its parent. IDLE then drifts it between random
 * offsets around the parent, and DISAPPEAR sends it toward the camera's upper right. OnEnable
 * resets the state and spawn point, Appear and Disappear switch states from outside, and leaving
 * the view deactivates it unless the hero's skill3InUse flag is set.
 */
using UnityEngine;

public class Angel : MonoBehaviour {

	private Transform trans;
	public StickHero stickHero;
	private Transform heroTrans;
	private Vector3 dest;
	public float speed;
	public AngelState angelState;

	public float appearSpeed;
	public float idleSpeed;
	public float disappearSpeed;
	private Transform cameraTrans;
	private Animator anim;
	public HashIDs hash;

	void Awake(){
		trans = transform;
		// The parent transform is the followed target, so the object must sit under the hero it
		// accompanies.
		heroTrans = transform.parent;
		cameraTrans = Camera.main.transform;
		anim = GetComponent<Animator> ();
	}

	void Update(){
		switch (angelState) {
		case AngelState.APPEAR:
			anim.SetTrigger (hash.angelFly);
			trans.position = Vector3.MoveTowards (trans.position, 
				new Vector3 (heroTrans.position.x - 1.2f, heroTrans.position.y + 2.0f, 2.0f),
				appearSpeed * Time.deltaTime);
			if ((trans.position - new Vector3 (heroTrans.position.x - 1.2f, heroTrans.position.y + 2.0f, 2.0f)).magnitude < 0.1f) {
				angelState = AngelState.IDLE;
				anim.SetTrigger (hash.angelIdle);
				// Offsets are relative to the parent, with x in [-1, 0] and y in [1, 3]; for
				// example (-0.5, 2, 0) targets half a unit left of and two above the parent.
				dest = new Vector3 (Random.Range (-1.0f, 0.0f), Random.Range (1.0f, 3.0f), 0.0f);
			}
			break;
		case AngelState.IDLE:
			anim.SetTrigger (hash.angelIdle);
			trans.position = Vector3.MoveTowards (trans.position, heroTrans.position + dest, idleSpeed * Time.deltaTime);
			// A new offset is drawn once the object is within 0.1 units, which keeps it wandering.
			if ((trans.position - (heroTrans.position + dest)).magnitude < 0.1f) {
				dest = new Vector3 (Random.Range (-1.0f, 0.0f), Random.Range (1.0f, 3.0f), 0.0f);
			}
			break;
		case AngelState.DISAPPEAR:
			anim.SetTrigger (hash.angelFly);
			trans.position = Vector3.MoveTowards (trans.position, new Vector3 (cameraTrans.position.x + 5.0f, cameraTrans.position.y + 5.0f, 2.0f), disappearSpeed * Time.deltaTime);
			break;
		}
	}

	void OnEnable(){
		angelState = AngelState.APPEAR;
		// The spawn point is 8 units left of and 1 below the camera, so APPEAR starts off to the
		// left.
		trans.position = cameraTrans.position + Vector3.left * 8.0f + Vector3.down * 1.0f;
	}

	void OnBecameInvisible(){
		if (!stickHero.skill3InUse) {
			gameObject.SetActive (false);
		}
	}

	public void Appear(){
		anim.SetTrigger (hash.angelFly);
		angelState = AngelState.APPEAR;
	}

	public void Disappear(){
		anim.SetTrigger (hash.angelFly);
		angelState = AngelState.DISAPPEAR;
	}

}
