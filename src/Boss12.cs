/*
 * State machine for a boss parented to the main camera. It enters from the right, hovers at random
 * points near the camera, and either swoops toward the hero's height (APSAT, then ATTACK1, then
 * LUIVE back to hover) or plays the ATTACK2 animation. Hit reduces health behind a flag that only
 * BeHitAble clears, and it sends health/100 to the controller's bar. At zero health, BossDie stops
 * Update, and InitDieEffect spawns the effect and three reward items. DestroyWhenDie resets
 * controller fields before destroying the boss.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Boss12 : MonoBehaviour {
	public GameObject dieEffect;
	public float health; // mau ban dau va mau hien tai cua boss
	[HideInInspector]
	public StickHero stickHero;
	public float flySpeed;
	protected Vector3 dest;
	protected Transform heroTrans;
	protected Transform bossTrans;
	protected Transform cameraTrans;
	private BossState bossState;
	public float appearSpeed; // bien hinh
	public float idleSpeed; // bay dao ai
	public float apsatSpeed; // bay den hero
	public float gobackSpeed; // bay ve vi tri cu~
	private float destHeroY;
	private Animator anim;
	public int bossNumber; // so thu tu Boss
	private Vector3 idlePos; // vi tri cho' trong boss se bay tren do
	[HideInInspector]
	public GameController gameController;
	[HideInInspector]
	public HashIDs hash;
	public GameObject bonusItem;

	private bool getHeroPos;
	private bool bossAttack1;
	private bool isIdle;
	private bool isAttack;
	public int minRateAttack2;
	public int maxRateAttack2;
	public Transform fireBallPos;
	private bool beHit;
	BoxCollider2D box2D;
	void Awake () {
		bossTrans = transform;
		cameraTrans = Camera.main.transform;
		anim = GetComponent<Animator>();
		transform.parent = Camera.main.transform;
		box2D = GetComponent<BoxCollider2D>();
	}

	void Start () {
		// A nonzero saved value is scaled by 100; otherwise health grows 30 per boss, so boss 2
		// starts at 130. The key is then zeroed so a later load starts fresh.
		if (ObscuredPrefs.GetFloat("LastHealthBoss") != 0f) {
			health = ObscuredPrefs.GetFloat("LastHealthBoss") *100;
		} else {
			health = 100 + (bossNumber - 1) * 30;
		}
		
		ObscuredPrefs.SetFloat("LastHealthBoss", 0f);
		heroTrans = stickHero.gameObject.transform;
		bossTrans.position = cameraTrans.position + Vector3.right * 10 + Vector3.forward*4;
		bossState = BossState.APPEAR;
		
	}

	void Update () {
		switch (bossState) {
		case BossState.APPEAR:
			#region  //su xat hien cua Boss
			bossTrans.position = Vector3.MoveTowards(bossTrans.position, new Vector3(cameraTrans.position.x, cameraTrans.position.y, 2), appearSpeed * Time.deltaTime);
			if (bossTrans.position.x < cameraTrans.position.x + 4) {
				anim.SetTrigger(hash.bossAppear);
				idlePos = new Vector3(Random.Range(1.5f, 4.2f), Random.Range(-1, 1f), 4);
				SoundManager.soundManger.MakeBossLaughSound(bossNumber);
				bossState = BossState.IDLE;
			}
			#endregion
			break;
		case BossState.IDLE :
			#region // Dao ai
			bossTrans.position = Vector3.MoveTowards(bossTrans.position, cameraTrans.position + idlePos, idleSpeed * Time.deltaTime);
			if ((bossTrans.position - (cameraTrans.position + idlePos)).magnitude < 0.1f) {
				idlePos = new Vector3(Random.Range(1.5f, 4.2f), Random.Range(-1, 1f), 4);
			}
			// isIdle ensures only one BossIdle coroutine runs per idle spell. APSAT, ATTACK2 and
			// LUIVE clear it so the next IDLE starts a new one, and entering IDLE also clears
			// isAttack for the next swoop.
			if (!isIdle) {
				isAttack = false;
				isIdle = true;
				StartCoroutine(BossIdle());
			}

			#endregion
			break;
		case BossState.APSAT:
			#region //xap se den phia nguoi choi
			isIdle = false;
			// The first leg tracks the hero's live height plus 1. Once within 1.5 of the camera x,
			// the height is locked once through getHeroPos, and the boss keeps descending until it
			// reaches camera x-1.5.
			if (bossTrans.position.x > cameraTrans.position.x + 1.5f) {
				bossTrans.position = Vector3.MoveTowards(bossTrans.position, new Vector3(cameraTrans.position.x - 1.5f, heroTrans.position.y + 1, 2), apsatSpeed * Time.deltaTime);
			} else {
				if (!getHeroPos) {
					destHeroY = heroTrans.position.y;
					getHeroPos = true;
				}
				bossTrans.position = Vector3.MoveTowards(bossTrans.position, new Vector3(cameraTrans.position.x - 1.5f, destHeroY, 2), apsatSpeed * Time.deltaTime);
				if (bossTrans.position.x <= cameraTrans.position.x - 1.5f) {
					bossState = BossState.ATTACK1;
				}
			}
			#endregion
			break;
		case BossState.ATTACK1 :
			#region // Tan Cong`
			if (!isAttack) {
				StartCoroutine(BossAttack1());
				isAttack = true;
			}
			#endregion
			break;
		case BossState.ATTACK2 :
			#region // Tan Cong` 2 nem lua
			isIdle = false;
			anim.SetTrigger(hash.bossATK2);


			// The ATTACK2 animation is triggered and the state returns to IDLE in the same frame.
			bossState = BossState.IDLE;
			#endregion
			break;
		case BossState.LUIVE :
			#region // Lui ve
			bossTrans.position = Vector3.MoveTowards(bossTrans.position, new Vector3(cameraTrans.position.x + 4, cameraTrans.position.y, 2), gobackSpeed * Time.deltaTime);
			if (bossTrans.position.x > cameraTrans.position.x + 3.9f) {
				isIdle = false;
				bossState = BossState.IDLE;
				bossAttack1 = false;
			}
			#endregion
			break;
		}
	}
	/// <summary>
	/// trang thai khi boss bay dao ai
	/// </summary>
	private IEnumerator BossIdle () {
		// Random.Range with ints excludes the maximum, so with min 1 and max 4 the swoop is chosen
		// one time in three.
		int rateAttack = Random.Range(minRateAttack2, maxRateAttack2);
		yield return new WaitForSeconds(3);
		if (gameController.gameOver) {
			yield break;
		}
		if (rateAttack == 1) {
			bossState = BossState.APSAT;
		} else {
			// kiem tra xem co phai dang bi hit hay khong
			// tuc la neu dang tan cong stickhero nem lua` se khong chin^h xac
			if (box2D.enabled) {
				bossState = BossState.ATTACK2;
			} else {
				StartCoroutine(BossIdle());
			}
		}
		
	}
	/// <summary>
	/// tan cong nguoi choi, boss se bay ve phia nguoi choi
	/// </summary>
	private IEnumerator BossAttack1 () {
		getHeroPos = false;
		// The ATK1 trigger fires once per swoop; LUIVE clears bossAttack1.
		if(!bossAttack1) {
			anim.SetTrigger(hash.bossATK1);
			bossAttack1 = true;
		}
		bossTrans.position = new Vector3(bossTrans.position.x, bossTrans.position.y, 2); 
		yield return new WaitForSeconds(2);
		bossState = BossState.LUIVE;
		
	}
	/// <summary>
	/// tan cong nem lua
	/// </summary>
	void BossAttack2 () {
		// Reuses the first inactive pooled projectile for boss 1 or 2; other numbers, or a full
		// pool, fire nothing.
		switch (bossNumber) { 
		case 1 :
			for (int i = 0; i < gameController.danBoss1List.Count; i ++) {
				if (!gameController.danBoss1List[i].activeSelf) {
					gameController.danBoss1List[i].transform.position = fireBallPos.position;
					gameController.danBoss1List[i].SetActive(true);
					break;
				}
			}
			break;
		case 2 :
			for (int i = 0; i < gameController.danBoss2List.Count; i ++) {
				if (!gameController.danBoss2List[i].activeSelf) {
					gameController.danBoss2List[i].transform.position = fireBallPos.position;
					gameController.danBoss2List[i].SetActive(true);
					break;
				}
			}
			break;
			
		}

	}
	public void Hit (int damage) {
		if (beHit) {
			return;
		}
		health -= damage;
		if (health > 0) {
			anim.SetTrigger(hash.bossHit);
		} else {
			health = 0;
			BossDie();
		}
		beHit = true;
		StartCoroutine(gameController.ModifyBossBar(health/100));
	}

	void BeHitAble () {
		beHit = false;
	}
	void EnableBox2D () {
		box2D.enabled = true;
		gameController.genarateAble = true;
	}
	/// <summary>
	/// Boss chet
	/// </summary>
	void BossDie () {
		ObscuredPrefs.SetFloat("LastHealthBoss", 0f); //gan gia tri boss chet' ->> quay laij boss khi vao map se khong dc su dung <LastHealthBoss>
		GetComponent<BoxCollider2D>().enabled = false;
		anim.SetTrigger(hash.bossDie1);
		SoundManager.soundManger.MakeBossDieSound(bossNumber);
		gameController.SetActiveGround(false);
		StartCoroutine(InitDieEffect());
		SwitchSceneEffect.switchSceneEffect.Invoke("ThuNhoTrigger", 4);
		// Disabling the component stops Update, freezing the state machine while the die coroutine
		// runs.
		enabled = false;
	}

	private IEnumerator InitDieEffect () {
		yield return new WaitForSeconds(2f);
		// Unparenting from the camera leaves the body and effect at their world spot.
		transform.parent = null;
		GameObject.Instantiate(dieEffect, transform.position + Vector3.up, Quaternion.identity);
		anim.SetTrigger(hash.bossDie2);
		SinhVatPhamThuong(100 * bossNumber);
		gameController.bossBar.SetTrigger(hash.enemyBarDisappear);

		// Per-boss counter in a key built from the boss number, e.g. KillBoss2In1Game.
		ObscuredPrefs.SetInt("KillBoss" + bossNumber + "In1Game", ObscuredPrefs.GetInt("KillBoss" + bossNumber + "In1Game") + 1);
	}
	void DestroyWhenDie () {
		gameController.killsLastScene = 0;
		stickHero.tamKhoa = true;
		gameController.hasBoss = false;
		gameController.reachValue = 0;
		Destroy(gameObject);
	}
	void MakeAttackSound () {
		SoundManager.soundManger.MakeBossHitSound(bossNumber);
	}
	/// <summary>
	/// Sinh vat pham thuong
	/// </summary>
	/// <param name="bonusValue">Bonus value.</param>
	private void SinhVatPhamThuong (int bonusValue)
	{
		for (int i = 0; i < 3; i ++) {
			// Items fan out at offsets (-1,-0.5), (0,0.5) and (1,1.5), and the index selects each
			// item's kind.
			GameObject go = Instantiate(bonusItem, bossTrans.position + new Vector3(i-1, i - 0.5f, 0), Quaternion.identity);
			BonusBossItem bonusBossItem = go.GetComponent<BonusBossItem>();
			bonusBossItem.stickHero = stickHero;
			bonusBossItem.gameController = gameController;
			bonusBossItem.SetKindItem(i, bonusValue);
		}
		
	}
	
	/// <summary>
	/// hieu ung di cham
	/// </summary>
	private IEnumerator SlowMotionEffect ()
	{
		Time.timeScale = 0.2f;
		// WaitForSeconds uses scaled time, so at 0.2 scale this lasts about 2 real seconds.
		yield return new WaitForSeconds(0.4f);
		Time.timeScale = 1;
	}
}
