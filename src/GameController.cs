using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the stage's state and pools, and brings the stage's boss once enough monsters are killed.
/// </summary>
public class GameController : MonoBehaviour {

	public StickHero stickHero;
	public HashIDs hash;
	public List<GameObject> mauQuaiList;
	public List<GameObject> danBoss1List;
	public List<GameObject> danBoss2List;
	public bool gameOver;
	public bool genarateAble;
	public int minEnemies;
	public int killToBoss;
	public int enemy1Rate;
	public int enemy2Rate;
	public int enemy3Rate;
	public int enemy4Rate;
	public int enemy5Rate;
	public int killsLastScene;
	public bool hasBoss;
	public float reachValue;
	public int lastScene;
	public Animator bossBar;
	public Transform bossBarFill;
	public List<GameObject> bosses;
	public GameObject ground;
	public List<GameObject> sceneries;

	void Update(){
		if (!hasBoss && killsLastScene >= killToBoss) {
			Boss12 boss = Instantiate (bosses[lastScene]).GetComponent<Boss12> ();
			boss.stickHero = stickHero;
			boss.gameController = this;
			boss.hash = hash;
			hasBoss = true;
		}
	}

	/// <summary>
	/// Moves the boss bar's fill to value over frames.
	/// </summary>
	public IEnumerator ModifyBossBar(float value){
		Vector3 scale = bossBarFill.localScale;
		while (scale.x != value) {
			scale.x = Mathf.MoveTowards (scale.x, value, Time.deltaTime);
			bossBarFill.localScale = scale;
			yield return null;
		}
	}

	public void SetActiveGround(bool active){
		ground.SetActive (active);
	}

	/// <summary>
	/// Shows the scenery of the given stage and hides the others.
	/// </summary>
	public void SwitchScene(int scene){
		for (int i = 0; i < sceneries.Count; i++) {
			sceneries[i].SetActive (i == scene);
		}
	}

}
