using UnityEngine;

/// <summary>
/// Animator parameter ids, made once on the controller's object.
/// </summary>
public class HashIDs : MonoBehaviour {

	public int angelFly;
	public int angelIdle;
	public int dropBom;
	public int bossAppear;
	public int bossATK1;
	public int bossATK2;
	public int bossHit;
	public int bossDie1;
	public int bossDie2;
	public int enemyBarDisappear;
	public int trauHuc;
	public int thuNho;
	public int closeScene;

	void Awake(){
		angelFly = Animator.StringToHash ("AngelFly");
		angelIdle = Animator.StringToHash ("AngelIdle");
		dropBom = Animator.StringToHash ("DropBom");
		bossAppear = Animator.StringToHash ("BossAppear");
		bossATK1 = Animator.StringToHash ("BossATK1");
		bossATK2 = Animator.StringToHash ("BossATK2");
		bossHit = Animator.StringToHash ("BossHit");
		bossDie1 = Animator.StringToHash ("BossDie1");
		bossDie2 = Animator.StringToHash ("BossDie2");
		enemyBarDisappear = Animator.StringToHash ("EnemyBarDisappear");
		trauHuc = Animator.StringToHash ("TrauHuc");
		thuNho = Animator.StringToHash ("ThuNho");
		closeScene = Animator.StringToHash ("CloseScene");
	}

}
