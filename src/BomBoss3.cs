/*
 * Bomb that rides on a holder until dropped, then falls as a physics body. Generating parents it
 * to the holder and makes it kinematic. Drop detaches it and gives it a horizontal push of speed.
 * Touching the player damages the hero, and touching the boss applies negated damage through Hit;
 * either case shows the effect and returns the bomb to the pool. Touching a collider on layer 12
 * turns gravity off and sends the bomb back toward the boss every frame. Enqueue hides it and
 * shrinks it to zero scale, and OnEnable clears the flags for reuse.
 */
using UnityEngine;

public class BomBoss3 : MonoBehaviour {
	public float speed;
	private Transform trans;
	public GameObject boomEffect;
	private GameObject initedEffect;
	[HideInInspector]
	public StickHero stickHero;
	public int damage;
	bool hit;
	Rigidbody2D rigid2D;
	private Vector3 destBom;
	private Boss3 boss3;
	[HideInInspector]
	public Transform boss3Trans;
	[HideInInspector]
	public GameController gameController;
	private Animator anim;
	private CircleCollider2D circleCollider;
	private bool batLai;
	[SerializeField]
	private GameObject child;

	void Awake () {
		rigid2D = GetComponent<Rigidbody2D>();
		trans = transform;
		anim = GetComponent<Animator>();
		circleCollider = GetComponent<CircleCollider2D>();
	}

	void Start () {
		if (boomEffect) {
			// One effect instance is created per bomb and reused, so the collision branches assume
			// it exists.
			initedEffect = GameObject.Instantiate(boomEffect);
			initedEffect.SetActive(false);
		}
	}

	void Update () {
		if (batLai) {
			BatLai();
		}
	}
	void OnEnable () {
		batLai = false;
		hit = false;
		rigid2D.gravityScale = 5;
		if (initedEffect) {
			initedEffect.SetActive(false);
		}
	}
	void EnableHit () {
		hit = false;
	}
	void OnTriggerEnter2D (Collider2D col) {
		if (col.CompareTag(Tags.playerTag)) {
			SoundManager.soundManger.MakeBomBoss3Fire();
			// The sound plays before this check, but hit stops a second contact from applying
			// damage twice before deactivation; only OnEnable and EnableHit clear it.
			if (hit) {
				return;
			}
			hit = true;
			stickHero.ChangeHealthValue(damage);
			initedEffect.transform.position = trans.position;
			initedEffect.SetActive(true);
			Enqueue();
		} else if (col.CompareTag(Tags.boss3)) {
			SoundManager.soundManger.MakeBomBoss3Fire();
			if (hit) {
				return;
			}
			if (!boss3) {
				// The Boss3 component is looked up once and cached for later hits.
				boss3 = col.GetComponent<Boss3>();
				boss3.Hit(-damage);
			} else {
				boss3.Hit(-damage);
			}
			hit = true;
			initedEffect.transform.position = trans.position;
			initedEffect.SetActive(true);
			Enqueue();
		} else if (col.gameObject.layer == 12) {
			rigid2D.gravityScale = 0;
			batLai = true;
		}
	}
	void OnBecameInvisible () {
		Enqueue();
	}
	void BatLai () {
		// The target follows boss3Trans each frame, 2 up and 0.5 left, at 15 times the drop speed;
		// boss3Trans must be set before a layer 12 contact.
		destBom = boss3Trans.position + Vector3.up * 2 + Vector3.left * 0.5f;
		trans.position = Vector3.MoveTowards(trans.position, destBom, 15 * speed * Time.deltaTime);
	}

	/// <summary>
	/// Ném bom
	/// </summary>
	public void Drop () {
		trans.parent = null;
		rigid2D.isKinematic = false;
		child.SetActive(true);
		circleCollider.enabled = true;
		anim.SetTrigger(gameController.hash.dropBom);
		rigid2D.velocity = new Vector2(speed, 0); 
	}
	public void Generating (GameObject obj) {
		trans.parent = obj.transform;
		trans.position = obj.transform.position;
		gameObject.SetActive(true);
		rigid2D.isKinematic = true;
	}
	public void Enqueue () {
		child.SetActive(false);
		circleCollider.enabled = false;
		trans.localScale = Vector3.zero;
		gameObject.SetActive(false);
	}
}
