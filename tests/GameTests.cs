using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {

	readonly PlayScene scene = new PlayScene ();

	/// <summary>
	/// Meeting killToBoss on a stage and stepping one frame spawns its boss, whose clone name is
	/// one above the stage: stage 2 gives "Boss 3(Clone)".
	/// </summary>
	Boss12 SpawnBoss (int stage) {
		scene.controller.lastScene = stage;
		scene.controller.killsLastScene = scene.controller.killToBoss;
		Engine.Step (0.02f);
		return GameObject.Find ("Boss " + (stage + 1) + "(Clone)").GetComponent<Boss12> ();
	}

	/// <summary>
	/// Components are added while the object is inactive, so T is only switched on by the test's
	/// SetActive(true), after its fields are set.
	/// </summary>
	static GameObject Make<T> (string name) where T : MonoBehaviour, new () {
		var obj = new GameObject (name);
		obj.SetActive (false);
		obj.AddComponent<Animator> ();
		obj.AddComponent<Rigidbody2D> ();
		obj.AddComponent<BoxCollider2D> ();
		obj.AddComponent<T> ();
		return obj;
	}

	[Fact]
	public void AngelFliesInHoversAndFliesOff () {
		Angel angel = scene.angel;
		angel.gameObject.SetActive (true);
		Assert.Equal (new Vector3 (-8, -1, -10), angel.transform.position);
		Engine.Run (2.5f);
		Assert.Equal (AngelState.IDLE, angel.angelState);
		var dest = (Vector3)Engine.Get (angel, "dest");
		Assert.InRange (dest.x, -1f, 0f);
		Assert.InRange (dest.y, 1f, 3f);
		angel.Disappear ();
		Engine.Run (3f);
		Assert.Equal (new Vector3 (5, 5, 2), angel.transform.position);
		Assert.Equal (scene.hash.angelFly, angel.GetComponent<Animator> ().lastTrigger);
	}

	[Fact]
	public void AngelHidesOutOfViewUnlessSkill3IsInUse () {
		GameObject spirit = scene.angel.gameObject;
		spirit.SetActive (true);
		scene.stickHero.skill3InUse = true;
		// With skill3InUse set, the angel stays active out of view; only with it cleared does
		// leaving view switch it off.
		spirit.SendMessage ("OnBecameInvisible");
		Assert.True (spirit.activeSelf);
		scene.stickHero.skill3InUse = false;
		spirit.SendMessage ("OnBecameInvisible");
		Assert.False (spirit.activeSelf);
	}

	[Fact]
	public void AngelInTutFliesInHoversAndFliesOff () {
		GameObject obj = Make<AngelInTut> ("Tut Angel");
		AngelInTut angel = obj.GetComponent<AngelInTut> ();
		angel.heroTrans = scene.stickHero.transform;
		angel.cameraTrans = Camera.main.transform;
		angel.hash = scene.hash;
		// Hero, camera and hash are set by hand before activation. At these speeds the angel idles
		// by 2.5 s and reaches its exit 5 s after Disappear.
		angel.appearSpeed = angel.disappearSpeed = 8;
		angel.idleSpeed = 1;
		obj.SetActive (true);
		Assert.Equal (new Vector3 (-8, -1, -10), obj.transform.position);
		Engine.Run (2.5f);
		Assert.Equal (AngelInTutState.IDLE, angel.angelState);
		angel.Disappear ();
		Engine.Run (5f);
		Assert.Equal (new Vector3 (5, 5, 2), obj.transform.position);
	}

	[Fact]
	public void ArrowAimsPastTheHeroAndIsKnockedAwayByAnAttack () {
		GameObject obj = Make<Arrow> ("Arrow");
		obj.GetComponent<Arrow> ().speed = 5;
		obj.transform.position = new Vector3 (10, 3, 0);
		obj.SetActive (true);
		// The hero at (-3, -2) gives a target of (-1, -1), pushed on to (-12, -5).
		Assert.Equal (new Vector3 (-12, -5, 0), (Vector3)Engine.Get (obj.GetComponent<Arrow> (), "heroPos"));
		// From (10, 3) to (-12, -5) the arrow runs 22 left and 8 down, so the expected z is
		// atan2(8, 22) in degrees, about 19.98.
		Assert.Equal (Math.Atan2 (8, 22) * 180 / Math.PI, obj.transform.eulerAngles.z, 3);
		Engine.Run (1f);
		Assert.True (obj.transform.position.x < 6);

		// Hit by the attack, the arrow stops moving on its own, takes gravityScale 3 and loses its
		// collider; the hero collider then deactivates it.
		obj.SendMessage ("OnTriggerEnter2D", scene.attack.GetComponent<Collider2D> ());
		Vector3 knocked = obj.transform.position;
		Engine.Run (0.1f);
		Assert.Equal (knocked, obj.transform.position);
		Assert.Equal (3, obj.GetComponent<Rigidbody2D> ().gravityScale);
		Assert.False (obj.GetComponent<BoxCollider2D> ().enabled);

		obj.SendMessage ("OnTriggerEnter2D", scene.stickHero.GetComponent<Collider2D> ());
		Assert.False (obj.activeSelf);
	}

	[Fact]
	public void ArrowIsPooledOnceLeftOrBelowTheView () {
		GameObject obj = Make<Arrow> ("Arrow");
		obj.transform.position = new Vector3 (-7, 0, 0);
		obj.SetActive (true);
		Engine.Run (0.2f);
		Assert.True (obj.activeSelf);
		obj.transform.position = new Vector3 (0, -5.5f, 0);
		Engine.Run (0.2f);
		Assert.False (obj.activeSelf);
	}

	[Fact]
	public void BomBoss3HurtsTheHeroOnceAndHitBackHurtsBoss3 () {
		Boss12 boss = SpawnBoss (2);
		Engine.Step (0.02f);
		Assert.Equal (160, boss.health);
		BomBoss3 bom = scene.bombs[0];
		boss.gameObject.SendMessage ("GenerateBom");
		Assert.Equal (((Boss3)boss).hand, bom.transform.parent);
		Engine.Step (0.02f);
		boss.gameObject.SendMessage ("DropBom");
		Assert.Null (bom.transform.parent);
		Assert.Equal (2, bom.GetComponent<Rigidbody2D> ().velocity.x);
		Collider2D hero = scene.stickHero.GetComponent<Collider2D> ();
		// The same trigger sent twice must hurt the hero once, leaving 80 health, while the bomb
		// switches off and a Boom clone shows.
		bom.gameObject.SendMessage ("OnTriggerEnter2D", hero);
		bom.gameObject.SendMessage ("OnTriggerEnter2D", hero);
		Assert.Equal (80, scene.stickHero.health);
		Assert.False (bom.gameObject.activeSelf);
		Assert.True (GameObject.Find ("Boom(Clone)").activeSelf);

		boss.gameObject.SendMessage ("GenerateBom");
		Assert.Equal (Vector3.one, bom.transform.localScale);
		boss.gameObject.SendMessage ("DropBom");
		// Struck by the attack, the bomb must come within 0.2 of the point 0.5 left and 2 above
		// the boss in one second; touching the boss then takes 20 of its 160 health.
		bom.gameObject.SendMessage ("OnTriggerEnter2D", scene.attack.GetComponent<Collider2D> ());
		Engine.Run (1f);
		Assert.InRange ((boss.transform.position + new Vector3 (-0.5f, 2, 0) - bom.transform.position).magnitude, 0f, 0.2f);
		bom.gameObject.SendMessage ("OnTriggerEnter2D", boss.GetComponent<Collider2D> ());
		Assert.Equal (140, boss.health);

		boss.gameObject.SendMessage ("GenerateBom");
		bom.gameObject.SendMessage ("OnBecameInvisible");
		Assert.False (bom.gameObject.activeSelf);
		Assert.Equal (Vector3.zero, bom.transform.localScale);
	}

	[Fact]
	public void Boss12AppearsFightsAndDies () {
		ObscuredPrefs.SetBool ("SoundOn", true);
		var output = new System.IO.StringWriter ();
		Console.SetOut (output);
		Boss12 boss = SpawnBoss (0);
		Animator anim = boss.GetComponent<Animator> ();
		Engine.Run (2f);
		Assert.NotEqual (BossState.APPEAR, Engine.Get (boss, "bossState"));
		Assert.Contains ("Sound: Boss 1 Laugh", output.ToString ());
		boss.gameObject.SendMessage ("BossAttack2");
		Assert.True (scene.controller.danBoss1List[0].activeSelf);
		Assert.Equal (boss.fireBallPos.position, scene.controller.danBoss1List[0].transform.position);

		// Two hits of 10 leave 90, not 80: after one hit the boss ignores hits until BeHitAble,
		// and 90 more then brings it to exactly 0.
		boss.Hit (10);
		boss.Hit (10);
		Assert.Equal (90, boss.health);
		boss.gameObject.SendMessage ("BeHitAble");
		boss.Hit (90);
		Assert.Equal (0, boss.health);
		Assert.Equal (scene.hash.bossDie1, anim.lastTrigger);
		Assert.False (boss.GetComponent<BoxCollider2D> ().enabled);
		Assert.False (scene.controller.ground.activeSelf);
		int kills = ObscuredPrefs.GetInt ("KillBoss1In1Game");

		// About 2 s after dying, the boss has dropped items of kinds 0, 1 and 2, each worth 100. 2
		// s later the scene effect gets its thuNho trigger.
		Engine.Run (2.02f);
		BonusBossItem[] items = RewardItems ();
		Assert.Equal (new[] { 0, 1, 2 }, items.Select (i => i.kindItem));
		Assert.All (items, i => Assert.Equal (100, i.value));
		Assert.Equal (kills + 1, ObscuredPrefs.GetInt ("KillBoss1In1Game"));
		Engine.Run (2f);
		Assert.Equal (scene.hash.thuNho, scene.switchSceneEffect.GetComponent<Animator> ().lastTrigger);

		boss.gameObject.SendMessage ("DestroyWhenDie");
		Assert.False (boss);
		Assert.False (scene.controller.hasBoss);
		Assert.Equal (0, scene.controller.killsLastScene);
		Assert.True (scene.stickHero.tamKhoa);
	}

	// Find gives the first active match, so each found item is renamed to reach the next.
	static BonusBossItem[] RewardItems () {
		var items = new BonusBossItem[3];
		for (int i = 0; i < 3; i++) {
			GameObject item = GameObject.Find ("Bonus Item(Clone)");
			items[i] = item.GetComponent<BonusBossItem> ();
			item.name = "Taken";
		}
		return items;
	}

	[Fact]
	public void Boss12ResumesASavedHealthOnce () {
		// The saved fraction 0.4 gives 40 health, and the value is reset to 0 so it applies once.
		ObscuredPrefs.SetFloat ("LastHealthBoss", 0.4f);
		Boss12 boss = SpawnBoss (1);
		Engine.Step (0.02f);
		Assert.Equal (40, boss.health);
		Assert.Equal (0f, ObscuredPrefs.GetFloat ("LastHealthBoss"));
	}

	[Fact]
	public void Boss12DivesAtTheHeroWhenTheRollIsOne () {
		// Set on the prefab before spawning; the loop waits at most 1000 frames, 20 s, for
		// ATTACK1.
		scene.controller.bosses[0].GetComponent<Boss12> ().maxRateAttack2 = 2;
		Boss12 boss = SpawnBoss (0);
		for (int i = 0; i < 1000 && !BossState.ATTACK1.Equals (Engine.Get (boss, "bossState")); i++) {
			Engine.Step (0.02f);
		}
		Assert.Equal (BossState.ATTACK1, Engine.Get (boss, "bossState"));
		Assert.Equal (scene.stickHero.transform.position.y, boss.transform.position.y, 3);
		Engine.Run (2.2f);
		Assert.Equal (BossState.LUIVE, Engine.Get (boss, "bossState"));
	}

	[Fact]
	public void Boss12ThrowsFireballsThreeSecondsApartWhenTheRollIsNotOne () {
		scene.controller.bosses[0].GetComponent<Boss12> ().minRateAttack2 = 2;
		Boss12 boss = SpawnBoss (0);
		Animator anim = boss.GetComponent<Animator> ();
		int throws = 0;
		// 500 steps of 0.02 s cover 10 s. Clearing lastTrigger after each count lets the next
		// throw be seen, and exactly two must occur.
		for (int i = 0; i < 500; i++) {
			Engine.Step (0.02f);
			if (anim.lastTrigger == scene.hash.bossATK2) {
				throws++;
				anim.lastTrigger = 0;
			}
		}
		Assert.Equal (2, throws);
		// With its collider off, the boss throws nothing for 4 s; with it back, a throw comes
		// within 3 s.
		boss.GetComponent<BoxCollider2D> ().enabled = false;
		Engine.Run (4f);
		Assert.NotEqual (scene.hash.bossATK2, anim.lastTrigger);
		boss.GetComponent<BoxCollider2D> ().enabled = true;
		Engine.Run (3f);
		Assert.Equal (scene.hash.bossATK2, anim.lastTrigger);
	}

	[Fact]
	public void HeroSkillsKillMonstersOncePerSwingAndCountCombo () {
		Monster first = scene.monsters[0];
		// The first monster is passed twice in one swing but is killed and counted once, so kills
		// reach 2, not 3. The multi-kill is shown, then reset to 0.
		scene.Swing (first, first, scene.monsters[1]);
		Assert.False (first.gameObject.activeSelf);
		Assert.Equal (2, scene.controller.killsLastScene);
		Assert.Equal ("2 Hits", scene.stickHero.comboText.text);
		Assert.Equal ("2 Kills", scene.stickHero.multiKillText.text);
		Assert.Equal (0, scene.stickHero.multiKill);
		Assert.Equal (scene.monsters[1].transform.position + new Vector3 (0.5f, 1, 0), scene.controller.mauQuaiList[1].transform.position);

		// An empty swing keeps the combo text while skill2InUse is set and clears it once the
		// skill is off.
		scene.stickHero.skill2InUse = true;
		scene.Swing ();
		Assert.Equal ("2 Hits", scene.stickHero.comboText.text);
		scene.stickHero.skill2InUse = false;
		scene.Swing ();
		Assert.Equal ("", scene.stickHero.comboText.text);

		// With every blood effect already active, a kill still happens and the combo restarts at
		// 1.
		scene.controller.mauQuaiList.ForEach (blood => blood.SetActive (true));
		scene.Swing (scene.monsters[2]);
		Assert.False (scene.monsters[2].gameObject.activeSelf);
		Assert.Equal ("1 Hits", scene.stickHero.comboText.text);
	}

	[Fact]
	public void HeroSkillsHitBossesForTheirDamage () {
		Boss12 boss = SpawnBoss (0);
		Engine.Step (0.02f);
		// A swing takes 10 of boss 1's 100 health, and 0.2 s later the bar's x scale shows 90 /
		// 100 = 0.9.
		scene.Swing (boss);
		Assert.Equal (90, boss.health);
		Engine.Run (0.2f);
		Assert.Equal (0.9f, scene.controller.bossBarFill.localScale.x, 3);
	}

	[Fact]
	public void HieuUngNhayHidesOneSecondAfterItShows () {
		GameObject obj = Make<HieuUngNhay> ("Jump Effect");
		obj.SetActive (true);
		Engine.Run (0.9f);
		Assert.True (obj.activeSelf);
		Engine.Run (0.1f);
		Assert.False (obj.activeSelf);
	}

	[Fact]
	public void KiemKhiFliesAlongXAndIsPooled () {
		GameObject obj = Make<KiemKhi> ("Sword Wave");
		obj.GetComponent<KiemKhi> ().speed = 12;
		obj.SetActive (true);
		// Enabling gives a velocity of speed along x; leaving view or InsertIntoQueue(1) both
		// switch it off.
		Assert.Equal (new Vector2 (12, 0), obj.GetComponent<Rigidbody2D> ().velocity);
		obj.SendMessage ("OnBecameInvisible");
		Assert.False (obj.activeSelf);
		obj.SetActive (true);
		obj.GetComponent<KiemKhi> ().InsertIntoQueue (1);
		Assert.False (obj.activeSelf);
	}

	[Fact]
	public void QuaiThuChargesAndHitsWithItsHitbox () {
		GameObject beast = scene.quaiThu.gameObject;
		Engine.Step (0.02f);
		scene.quaiThu.Huc ();
		Assert.Equal (scene.hash.trauHuc, beast.GetComponent<Animator> ().lastTrigger);
		beast.SendMessage ("EnableBox2D");
		Assert.True (beast.GetComponent<BoxCollider2D> ().enabled);
		Boss12 boss = SpawnBoss (0);
		Engine.Step (0.02f);
		// hitCase is set by the first monster hit and checked only by range, 1 to 3.
		beast.SendMessage ("OnTriggerEnter2D", scene.monsters[0].GetComponent<Collider2D> ());
		Assert.InRange (scene.quaiThu.hitCase, 1, 3);
		beast.SendMessage ("OnTriggerEnter2D", scene.monsters[1].GetComponent<Collider2D> ());
		// The beast takes 20 of boss 1's 100 health, twice a hero swing's 10.
		beast.SendMessage ("OnTriggerEnter2D", boss.GetComponent<Collider2D> ());
		Assert.Equal (80, boss.health);
		Assert.False (scene.monsters[1].gameObject.activeSelf);
		beast.SendMessage ("DisableBox2D");
		Assert.False (beast.GetComponent<BoxCollider2D> ().enabled);
		Assert.Equal ("2 Kills", scene.stickHero.multiKillText.text);

		scene.controller.mauQuaiList.ForEach (blood => blood.SetActive (true));
		beast.SendMessage ("EnableBox2D");
		beast.SendMessage ("OnTriggerEnter2D", scene.monsters[2].GetComponent<Collider2D> ());
		Assert.False (scene.monsters[2].gameObject.activeSelf);
	}

	[Fact]
	public void QuaiThuTurnsItsSoundOnWithTheSetting () {
		GameObject beast = scene.quaiThu.gameObject;
		ObscuredPrefs.SetBool ("SoundOn", false);
		beast.GetComponent<AudioSource> ().enabled = false;
		beast.SetActive (false);
		// Each off-and-on cycle re-runs the enabling code, which must copy SoundOn onto the
		// AudioSource's enabled flag in both directions.
		beast.SetActive (true);
		Assert.False (beast.GetComponent<AudioSource> ().enabled);
		ObscuredPrefs.SetBool ("SoundOn", true);
		beast.SetActive (false);
		beast.SetActive (true);
		Assert.True (beast.GetComponent<AudioSource> ().enabled);
	}

	[Fact]
	public void SwitchSceneEffectRunsTheStages () {
		GameObject effect = scene.switchSceneEffect.gameObject;
		ObscuredPrefs.SetBool ("StoryMode", false);
		int[] killsToBoss = new int[3];
		for (int stage = 0; stage < 3; stage++) {
			Assert.Equal (stage, scene.controller.lastScene);
			Assert.True (scene.controller.sceneries[stage].activeSelf);
			effect.SendMessage ("ActiveUnderground");
			killsToBoss[stage] = scene.controller.killToBoss;
			Assert.Equal (100, scene.controller.enemy1Rate + scene.controller.enemy2Rate + scene.controller.enemy3Rate + scene.controller.enemy4Rate + scene.controller.enemy5Rate);
			effect.SendMessage ("SwitchScene");
		}
		// Out of story mode, the third SwitchScene wraps from stage 2 back to 0, with minEnemies 2
		// and the ground shown.
		Assert.Equal (new[] { 30, 40, 50 }, killsToBoss);
		Assert.Equal (2, scene.controller.minEnemies);
		Assert.Equal (0, scene.controller.lastScene);
		Assert.True (scene.controller.ground.activeSelf);

		// In story mode the last stage shows endMovie instead and stays on stage 2.
		scene.controller.lastScene = 2;
		ObscuredPrefs.SetBool ("StoryMode", true);
		effect.SendMessage ("SwitchScene");
		Assert.True (scene.switchSceneEffect.endMovie.activeSelf);
		Assert.Equal (2, scene.controller.lastScene);
	}

	[Fact]
	public void SwitchSceneEffectShrinksAtTheHeroAndClosesAtTheCamera () {
		scene.switchSceneEffect.transform.position = new Vector3 (0, 0, 3);
		scene.switchSceneEffect.ThuNhoTrigger ();
		Assert.Equal (new Vector3 (-3, 1.6f, 0), scene.switchSceneEffect.transform.position);
		// CloseScene takes the camera's x and y with z 0: a camera at (7, 2, -10) puts the effect
		// at (7, 2, 0).
		Camera.main.transform.position = new Vector3 (7, 2, -10);
		scene.switchSceneEffect.CloseScene ();
		Assert.Equal (new Vector3 (7, 2, 0), scene.switchSceneEffect.transform.position);
		Assert.Equal (scene.hash.closeScene, scene.switchSceneEffect.GetComponent<Animator> ().lastTrigger);
	}

	[Fact]
	public void VibrateCamShakesFadesAndSwitchesOff () {
		// After one frame VibrateCam is expected to be disabled. Vibrate moves the camera's y from
		// the next frame, and within 0.3 s the script is off again with y back at 0.
		Engine.Step (0.02f);
		Assert.False (scene.vibrateCam.enabled);
		scene.vibrateCam.Vibrate ();
		Assert.True (scene.vibrateCam.evilHands.activeSelf);
		Engine.Step (0.02f);
		Assert.NotEqual (0f, Camera.main.transform.position.y);
		Engine.Run (0.3f);
		Assert.False (scene.vibrateCam.enabled);
		Assert.Equal (0f, Camera.main.transform.position.y);
	}

	[Fact]
	public void KillsBringTheStagesBossHandedTheHeroAndController () {
		// 29 kills spawn nothing. The kill that makes 30 spawns the boss on the next frame, wired
		// to the scene's hero, controller and hash.
		scene.controller.killsLastScene = 29;
		Engine.Step (0.02f);
		Assert.False (scene.controller.hasBoss);
		scene.Swing (scene.monsters[0]);
		Engine.Step (0.02f);
		Assert.True (scene.controller.hasBoss);
		Boss12 boss = GameObject.FindGameObjectWithTag (Tags.boss12).GetComponent<Boss12> ();
		Assert.Same (scene.stickHero, boss.stickHero);
		Assert.Same (scene.controller, boss.gameController);
		Assert.Same (scene.hash, boss.hash);
	}

	[Fact]
	public void HeroHealthStaysWithinZeroAndMaximum () {
		// +30 stops at the maximum of 100; -120 stops at 0 and ends the game.
		scene.stickHero.ChangeHealthValue (30);
		Assert.Equal (100, scene.stickHero.health);
		scene.stickHero.ChangeHealthValue (-120);
		Assert.Equal (0, scene.stickHero.health);
		Assert.True (scene.controller.gameOver);
	}
}
