/*
 * Applies hits from a child object of the hero. Like the skill hitboxes, it hits each newly
 * entering object once, places a pooled blood effect, and reports hit counts. Regular enemies get
 * a random hitCase, while bosses get damage. EnableBox2D opens a hit window and DisableBox2D
 * closes it, reporting the count and showing the multi-kill text.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class QuaiThu : MonoBehaviour {

	BoxCollider2D box2D;
	private Animator anim;
	public ObscuredInt damage;
	public int hitCase;
	public bool isKiemKhi;
	private StickHero stickHero;
	private int hitCounter;
	private GameObject lastObj;
	private GameController gameController;
	public Transform runParticlePos1;
	public Transform runParticlePos2;
	private HashIDs hash;
	private AudioSource audioSource;
	private GameObject enemyBlood;

	void Awake(){
		// The parent must carry StickHero, because hash and gameController are read from it.
		stickHero = transform.parent.GetComponent<StickHero> ();
		hash = stickHero.hash;
		gameController = stickHero.gameController;
		audioSource = GetComponent<AudioSource> ();
	}

	void Start () {
		// anim is assigned only in Start, so a Huc call before Start does nothing, thanks to its
		// null check.
		anim = GetComponent<Animator>();
		box2D = GetComponent<BoxCollider2D> ();
	}

	public void Huc(){
		if (anim) {
			anim.SetTrigger (hash.trauHuc);
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject == lastObj) {
			return;
		}
		lastObj = col.gameObject;
		enemyBlood = null;
		for (int i = 0; i < gameController.mauQuaiList.Count; i++) {
			if (!gameController.mauQuaiList[i].activeSelf) {
				enemyBlood = gameController.mauQuaiList[i];
				enemyBlood.SetActive (true);
				break;
			}
		}
		if (col.CompareTag (Tags.enemyTag)) {
			// The integer Random.Range excludes its upper bound, so hitCase is 1, 2 or 3.
			hitCase = Random.Range (1, 4);
			col.GetComponent<Monster> ().Hit (hitCase);
			stickHero.multiKill++;
			if (enemyBlood) {
				enemyBlood.transform.position = col.transform.position + Vector3.up + Vector3.right*0.5f;
			}
		} else if (col.CompareTag (Tags.boss12)) {
			col.GetComponent<Boss12> ().Hit (damage);
			if (enemyBlood) {
				enemyBlood.transform.position = col.transform.position + Vector3.up + Vector3.right*0.5f;
			}
		} else if (col.CompareTag (Tags.boss3)) {
			col.GetComponent<Boss3> ().Hit (damage);
			if (enemyBlood) {
				enemyBlood.transform.position = col.transform.position + Vector3.up + Vector3.right*0.5f;
			}
		}
		hitCounter++;
		stickHero.MultiHitCounter (hitCounter);
	}

	void EnableBox2D(){
		box2D.enabled = true;
		// Clearing lastObj lets a target from the previous window be hit again.
		lastObj = null;
	}

	void DisableBox2D(){
		box2D.enabled = false;
		if (hitCounter == 0 && stickHero) {
			if (isKiemKhi) {
				stickHero.MultiHitCounter (0);
			} else if (!isKiemKhi && !stickHero.skill2InUse) {
				stickHero.MultiHitCounter (0);
			}
		}
		hitCounter = 0;
		// Unlike the skill hitboxes, the multi-kill text is shown whether or not skill2InUse is
		// set.
		stickHero.ShowMultiKillText ();
	}

	//PARTICLE
	void InitRunParticle1(){
	}

	void InitRunParticle2(){
	}

	void OnEnable(){
		// Audio is enabled only when the SoundOn preference is true and is never disabled here.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("SoundOn")) {
			audioSource.enabled = true;
		}
	}

}
