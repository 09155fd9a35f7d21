/*
 * Drives scene transitions. It keeps a static reference to itself, advances the game controller
 * through scenes 0, 1 and 2, and on entering a scene sets enemy minimums, kill targets and spawn
 * rates. CloseScene and ThuNhoTrigger move the effect into place and fire its animator triggers.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SwitchSceneEffect : MonoBehaviour {

	private Animator anim;

	public GameController gameController;
	public static SwitchSceneEffect switchSceneEffect;

	public StickHero stickHero;
	public HashIDs hash;
	public GameObject endMovie;
	[SerializeField] private GameObject canvasPopUp;

	void Awake(){
		anim = GetComponent<Animator> ();
		switchSceneEffect = this;
	}

	public void SwitchScene(){
		// Scenes 0 and 1 advance to the next scene. After scene 2, story mode opens the popup and
		// end movie; otherwise play wraps back to scene 0.
		if (gameController.lastScene < 2) {
			gameController.SwitchScene (gameController.lastScene + 1);
			gameController.lastScene++;
			} else {
			if(ObscuredPrefs.GetBool("StoryMode")){
				canvasPopUp.SetActive(true);
				endMovie.SetActive(true);
			}else{
			gameController.SwitchScene (0);
			gameController.lastScene = 0;
			}
		}
	}

	void ActiveUnderground(){
		gameController.genarateAble = true;
		stickHero.tamKhoa = false;
		gameController.SetActiveGround (true);
		// Each later scene raises minEnemies by 1 and killToBoss by 10, giving 0/30, 1/40 and
		// 2/50. Any other lastScene value only re-enables generation and ground.
		if (gameController.lastScene == 0) {
			gameController.minEnemies = 0;
			gameController.killToBoss = 30;
			// The five rates in each scene sum to 100, for example 0+30+40+0+30.
			SetEnemyRate (0, 30, 40, 0, 30);
		} else if (gameController.lastScene == 1) {
			gameController.minEnemies = 1;
			gameController.killToBoss = 40;
			SetEnemyRate (20, 20, 40, 10, 10);
		} else if (gameController.lastScene == 2) {
			gameController.minEnemies = 2;
			gameController.killToBoss = 50;
			SetEnemyRate (20, 30, 20, 20, 10);
		}
	}

	public void ThuNhoTrigger(){
		transform.position = new Vector3 (stickHero.transform.position.x, 1.6f, stickHero.transform.position.z);
		anim.SetTrigger (hash.thuNho);
	}

	void InvokeSwitch(){
		// Unlike SwitchScene, this does nothing after scene 2.
		if (gameController.lastScene < 2) {
			gameController.SwitchScene (gameController.lastScene + 1);
			gameController.lastScene++;
		}
	}

	public void CloseScene(){
		Vector3 pos = Camera.main.transform.position;
		// The effect is centred on the camera but keeps its own z.
		transform.position = new Vector3 (pos.x, pos.y, transform.position.z);

		anim.SetTrigger (hash.closeScene);
	}

	void SetEnemyRate(int enemy1Rate, int enemy2Rate, int enemy3Rate, int enemy4Rate, int enemy5Rate){
		gameController.enemy1Rate = enemy1Rate;
		gameController.enemy2Rate = enemy2Rate;
		gameController.enemy3Rate = enemy3Rate;
		gameController.enemy4Rate = enemy4Rate;
		gameController.enemy5Rate = enemy5Rate;
	}

}
