/*
 * Applies hits from a trigger collider. Each new object entering it is hit, borrows an inactive
 * blood effect from the game controller's mauQuaiList pool, and updates the hero's hit count.
 * Regular enemies get hitCase and bosses get damage. Disabling the object reports the count and
 * shows the multi-kill text.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class HeroSkills : MonoBehaviour {

	public ObscuredInt damage;
	public int hitCase;
	public bool isKiemKhi;
	private StickHero stickHero;
	private int hitCounter;
	private GameObject lastObj;

	private GameController gameController;
	private GameObject enemyBlood;

	void Awake(){
		gameController = GameObject.FindGameObjectWithTag(Tags.gcTag).GetComponent<GameController>();
		stickHero = gameController.stickHero;
	}

	void OnTriggerEnter2D(Collider2D col){
		// lastObj stops the same object from being hit twice in a row; OnEnable clears it for each
		// activation.
		if (col.gameObject == lastObj) {
			return;
		}
		lastObj = col.gameObject;
		enemyBlood = null;
		// The first inactive pool entry is used; if every entry is active, no effect is placed.
		for (int i = 0; i < gameController.mauQuaiList.Count; i++) {
			if (!gameController.mauQuaiList[i].activeSelf) {
				enemyBlood = gameController.mauQuaiList[i];
				enemyBlood.SetActive (true);
				break;
			}
		}

		if (col.CompareTag (Tags.enemyTag)) {
			col.GetComponent<Monster> ().Hit (hitCase);
			// Only regular enemies add to multiKill.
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
		// The counter rises for any collider that enters, even one with none of the three tags.
		hitCounter++;
		stickHero.MultiHitCounter (hitCounter);
	}

	void OnEnable(){
		lastObj = null;
	}

	void OnDisable(){
		// With no hits, the count is reported as 0. For non-isKiemKhi sources this is skipped
		// while skill2InUse is set.
		if (hitCounter == 0 && stickHero) {
			if (isKiemKhi) {
				stickHero.MultiHitCounter (0);
			} else if (!isKiemKhi && !stickHero.skill2InUse) {
				stickHero.MultiHitCounter (0);
			}
		}
		hitCounter = 0;

		if (isKiemKhi) {
			stickHero.ShowMultiKillText ();
		} else if (!stickHero.skill2InUse) {
			stickHero.ShowMultiKillText ();
		}
			
	}

}
