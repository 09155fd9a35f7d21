/*
 * Moves a pooled arrow in a straight line toward and past a point just ahead of the hero. It
 * deactivates itself when it touches the player, or when it drifts more than 8 units left of or 5
 * units below the camera. A hit from a hero attack sends it tumbling away under gravity instead.
 * OnEnable resets physics, aims the arrow and restarts the off-screen check on every reuse, so
 * callers must place the arrow before activating it.
 */
using UnityEngine;
using System.Collections;

public class Arrow : MonoBehaviour {
	private Rigidbody2D rigid2D;
	public float speed; 
	private Transform trans;
	private Transform cameraTrans;
	public float offsetX;
	private Vector3 heroPos;
	[HideInInspector]
	public Transform heroTrans;
	[HideInInspector]
	public GameController gameController;
	private BoxCollider2D box2D;
	private bool vangRa;

	void Awake () {
		box2D = GetComponent<BoxCollider2D>();
		rigid2D = GetComponent<Rigidbody2D>();
		trans = GetComponent<Transform>();
		heroTrans = GameObject.Find("Stick Hero").transform;
		cameraTrans = Camera.main.transform;
	}
	void Update () {
		if (vangRa) {
			return;
		}
		trans.position = Vector3.MoveTowards(trans.position, heroPos, speed * Time.deltaTime);
	}
	void OnEnable () {
		rigid2D.gravityScale = 0;
		vangRa = false;
		box2D.enabled = true;
		heroPos = heroTrans.position + Vector3.right * 2f + Vector3.up;
		// Mirrors the aim point through itself so the arrow overshoots: with the arrow at x=10 and
		// the aim at x=2, the target becomes x=-6, and MoveTowards carries it past the hero.
		heroPos += new Vector3(heroPos.x - trans.position.x, heroPos.y - trans.position.y, 0);

		Vector3 direct = trans.position - heroPos;
		trans.rotation = Quaternion.LookRotation(direct);
		trans.eulerAngles = new Vector3(0, 0, - trans.eulerAngles.x);
		// Deactivating the object stops this coroutine, so it has to be restarted on every enable.
		StartCoroutine(CheckForOutOfScreen());
	}
	void OnTriggerEnter2D (Collider2D col) {
		if (col.CompareTag(Tags.playerTag)) {
			gameObject.SetActive(false);
		} else if (col.tag == Tags.heroAttack) {
			VangRa();
		}
	}
	private void VangRa () {
		SoundManager.soundManger.MakeHeroBatTuSound();
		vangRa = true;
		box2D.enabled = false;
		rigid2D.gravityScale = 3;
		rigid2D.AddForce(new Vector2(Random.Range(400, 600), Random.Range(-100f, 200f)));
		rigid2D.AddTorque(Random.Range(400, 1000));
	}

	public void Enqueue () {
		gameObject.SetActive(false);
	}
	private IEnumerator CheckForOutOfScreen () {
		while (true) {
			yield return new WaitForSeconds(0.2f); 
			if (trans.position.x < cameraTrans.position.x - 8f || trans.position.y < cameraTrans.position.y - 5f) {
				Enqueue();
			}
		}

	}
}
