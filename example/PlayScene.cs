using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play scene as the editor wires it: camera, controller, hero with his hitbox, beast and spirit,
/// the scene-switch effect, the pools, the monsters and the bosses' prefabs.
/// </summary>
public class PlayScene {

	public readonly GameController controller;
	public readonly HashIDs hash;
	public readonly StickHero stickHero;
	public readonly GameObject attack;
	public readonly QuaiThu quaiThu;
	public readonly Angel angel;
	public readonly SwitchSceneEffect switchSceneEffect;
	public readonly VibrateCam vibrateCam;
	public readonly List<Monster> monsters = new List<Monster> ();
	public readonly List<BomBoss3> bombs = new List<BomBoss3> ();
	private readonly List<GameObject> roots = new List<GameObject> ();

	public PlayScene () {
		Engine.Clear ();
		GameObject cam = Root ("Main Camera", "MainCamera");
		cam.transform.position = new Vector3 (0, 0, -10);
		cam.AddComponent<Camera> ();
		vibrateCam = cam.AddComponent<VibrateCam> ();
		vibrateCam.evilHands = Child ("Evil Hands", cam, false);

		GameObject gc = Root ("Game Controller", Tags.gcTag);
		hash = gc.AddComponent<HashIDs> ();
		gc.AddComponent<AudioSource> ();
		SoundManager sound = gc.AddComponent<SoundManager> ();
		sound.heroBatTu = new AudioClip { name = "Hero Bat Tu" };
		sound.bomBoss3Fire = new AudioClip { name = "Bom Boss 3 Fire" };
		sound.bossLaugh = Clips ("Laugh");
		sound.bossDie = Clips ("Die");
		sound.bossHit = Clips ("Hit");
		controller = gc.AddComponent<GameController> ();
		controller.hash = hash;
		controller.killToBoss = 30;
		controller.mauQuaiList = Pool ("Blood", gc, 5);
		controller.danBoss1List = Pool ("Fire Ball 1", gc, 3);
		controller.danBoss2List = Pool ("Fire Ball 2", gc, 3);
		GameObject bar = Child ("Boss Bar", gc);
		controller.bossBar = bar.AddComponent<Animator> ();
		controller.bossBarFill = Child ("Fill", bar).transform;
		controller.ground = Child ("Ground", gc);
		controller.sceneries = Enumerable.Range (0, 3).Select (i => Child ("Stage " + i, gc, i == 0)).ToList ();
		controller.bosses = Enumerable.Range (1, 3).Select (Boss).ToList ();

		GameObject hero = Root ("Stick Hero", Tags.playerTag);
		hero.transform.position = new Vector3 (-3, -2, 0);
		hero.AddComponent<BoxCollider2D> ();
		stickHero = hero.AddComponent<StickHero> ();
		stickHero.hash = hash;
		stickHero.gameController = controller;
		stickHero.comboText = Child ("Combo Text", hero).AddComponent<Text> ();
		stickHero.multiKillText = Child ("Multi Kill Text", hero).AddComponent<Text> ();
		controller.stickHero = stickHero;
		attack = Child ("Attack", hero, false, Tags.heroAttack);
		attack.layer = 12;
		attack.AddComponent<BoxCollider2D> ();
		attack.AddComponent<HeroSkills> ().damage = 10;
		GameObject beast = Child ("Quai Thu", hero);
		beast.AddComponent<Animator> ();
		beast.AddComponent<BoxCollider2D> ().enabled = false;
		beast.AddComponent<AudioSource> ().enabled = false;
		quaiThu = beast.AddComponent<QuaiThu> ();
		quaiThu.damage = 20;
		GameObject spirit = Child ("Angel", hero, false);
		spirit.AddComponent<Animator> ();
		angel = spirit.AddComponent<Angel> ();
		angel.stickHero = stickHero;
		angel.hash = hash;
		angel.appearSpeed = 8;
		angel.idleSpeed = 1;
		angel.disappearSpeed = 8;

		GameObject effect = Root ("Switch Scene Effect");
		effect.AddComponent<Animator> ();
		switchSceneEffect = effect.AddComponent<SwitchSceneEffect> ();
		switchSceneEffect.gameController = controller;
		switchSceneEffect.stickHero = stickHero;
		switchSceneEffect.hash = hash;
		switchSceneEffect.endMovie = Child ("End Movie", effect, false);
		Engine.Set (switchSceneEffect, "canvasPopUp", Child ("Canvas Pop Up", effect, false));

		for (int i = 0; i < 30; i++) {
			GameObject monster = Root ("Monster " + i, Tags.enemyTag);
			monster.transform.position = new Vector3 (i % 6, -2, 0);
			monster.AddComponent<BoxCollider2D> ();
			monsters.Add (monster.AddComponent<Monster> ());
		}
		foreach (GameObject root in roots) {
			root.SetActive (true);
		}
		// The bombs wait above the view: the renderer reports them unseen and they go to their pool.
		bombs.ForEach (bom => bom.gameObject.SendMessage ("OnBecameInvisible"));
	}

	/// <summary>
	/// One swing of the hero's sword: the hitbox shows, touches the targets and hides.
	/// </summary>
	public void Swing (params Component[] targets) {
		attack.SetActive (true);
		foreach (Component target in targets) {
			attack.SendMessage ("OnTriggerEnter2D", target.GetComponent<Collider2D> ());
		}
		attack.SetActive (false);
	}

	GameObject Boss (int number) {
		GameObject boss = Asset ("Boss " + number, number == 3 ? Tags.boss3 : Tags.boss12);
		boss.AddComponent<Animator> ();
		boss.AddComponent<BoxCollider2D> ();
		Boss12 boss12 = number == 3 ? boss.AddComponent<Boss3> () : boss.AddComponent<Boss12> ();
		boss12.bossNumber = number;
		boss12.appearSpeed = 4;
		boss12.idleSpeed = 1;
		boss12.apsatSpeed = 6;
		boss12.gobackSpeed = 4;
		boss12.minRateAttack2 = 1;
		boss12.maxRateAttack2 = 3;
		boss12.fireBallPos = Child ("Fire Ball Pos", boss).transform;
		boss12.dieEffect = Asset ("Die Effect");
		boss12.bonusItem = Asset ("Bonus Item");
		BonusBossItem item = boss12.bonusItem.AddComponent<BonusBossItem> ();
		item.kinds = Enumerable.Range (0, 3).Select (i => Child ("Kind " + i, item.gameObject, false)).ToList ();
		if (boss12 is Boss3 boss3) {
			boss3.hand = Child ("Hand", boss).transform;
			boss3.bombs = bombs;
			for (int i = 0; i < 2; i++) {
				GameObject bom = Root ("Bom " + i);
				bom.transform.position = new Vector3 (0, 20, 0);
				bom.AddComponent<Rigidbody2D> ();
				bom.AddComponent<Animator> ();
				bom.AddComponent<CircleCollider2D> ();
				BomBoss3 bomBoss3 = bom.AddComponent<BomBoss3> ();
				bomBoss3.speed = 2;
				bomBoss3.damage = -20;
				bomBoss3.boomEffect = Asset ("Boom");
				Engine.Set (bomBoss3, "child", Child ("Fire", bom, false));
				bombs.Add (bomBoss3);
			}
		}
		return boss;
	}

	GameObject Root (string name, string tag = "Untagged") {
		GameObject root = Asset (name, tag);
		roots.Add (root);
		return root;
	}

	// An object that is inactive until something shows or instantiates it.
	static GameObject Asset (string name, string tag = "Untagged") {
		var obj = new GameObject (name) { tag = tag };
		obj.SetActive (false);
		return obj;
	}

	static GameObject Child (string name, GameObject parent, bool active = true, string tag = "Untagged") {
		var child = new GameObject (name) { tag = tag };
		child.transform.parent = parent.transform;
		child.SetActive (active);
		return child;
	}

	static List<GameObject> Pool (string name, GameObject parent, int count) {
		return Enumerable.Range (0, count).Select (i => Child (name + " " + i, parent, false)).ToList ();
	}

	static List<AudioClip> Clips (string what) {
		return Enumerable.Range (1, 3).Select (i => new AudioClip { name = "Boss " + i + " " + what }).ToList ();
	}
}
