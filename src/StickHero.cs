using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero's health, combo and multi-kill count, and the skill flags its helpers read.
/// </summary>
public class StickHero : MonoBehaviour {

	public HashIDs hash;
	public GameController gameController;
	public bool skill2InUse;
	public bool skill3InUse;
	public bool tamKhoa;
	public int multiKill;
	public int health = 100;
	public int maxHealth = 100;
	public Text comboText;
	public Text multiKillText;
	private int combo;

	/// <summary>
	/// Adds value to the health, kept within 0 and the maximum; at 0 the game is over.
	/// </summary>
	public void ChangeHealthValue(int value){
		health = Mathf.Clamp (health + value, 0, maxHealth);
		if (health == 0) {
			gameController.gameOver = true;
		}
	}

	/// <summary>
	/// A count above 0 adds one hit to the running combo; 0 ends the combo.
	/// </summary>
	public void MultiHitCounter(int hitCounter){
		if (hitCounter > 0) {
			combo++;
			comboText.text = combo + " Hits";
		} else {
			combo = 0;
			comboText.text = "";
		}
	}

	public void ShowMultiKillText(){
		if (multiKill > 1) {
			multiKillText.text = multiKill + " Kills";
		}
		multiKill = 0;
	}

}
