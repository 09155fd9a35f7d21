// The start: builds the play scene, runs the frame loop and sends what the engine's physics (the
// hero's sword touching monsters and the boss) and animators (their clips' events) would send.
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Dortavex;
using StandIn;
using UnityEngine;

public static class Program {

	static PlayScene scene;
	static object bossState;

	public static void Main (string[] args) {
		ObscuredPrefs.SetBool ("SoundOn", true);
		scene = new PlayScene ();
		GameController controller = scene.controller;
		scene.switchSceneEffect.gameObject.SendMessage ("ActiveUnderground");
		Console.WriteLine ("Stage " + controller.lastScene + ": " + controller.killToBoss + " kills bring the boss");
		while (!controller.hasBoss) {
			scene.Swing (scene.monsters.Where (m => m.gameObject.activeSelf).Take (3).ToArray ());
			Console.WriteLine ("Kills: " + controller.killsLastScene + ", combo: " + scene.stickHero.comboText.text + ", " + scene.stickHero.multiKillText.text);
			Play (0.5f);
		}
		Boss12 boss = GameObject.FindGameObjectWithTag (Tags.boss12).GetComponent<Boss12> ();
		Play (4f);
		while (boss.health > 0) {
			scene.Swing (boss);
			boss.gameObject.SendMessage ("BeHitAble");
			Play (0.5f);
			Console.WriteLine ("Boss health: " + boss.health + ", bar: " + controller.bossBarFill.localScale.x.ToString ("F2"));
		}
		Play (7f);
		Console.WriteLine ("Boss 1 beaten " + ObscuredPrefs.GetInt ("KillBoss1In1Game") + " time(s); stage " + controller.lastScene + ": " + controller.killToBoss + " kills bring the boss");

		// Between stages, an interstitial from the ad server (see the README for its stand-in).
		AdLoader.serverAddress = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
		var ads = new AdScene ();
		ads.ad.LoadAd (new AdRequest { sdkKey = "example-sdk" });
		ads.WaitForLoad ();
		ads.ad.ShowAd ();
		Engine.Tap (ads.adButton);
	}

	/// <summary>
	/// Runs frames for the given time, sending the animators' events as their clips would.
	/// </summary>
	static void Play (float seconds) {
		// The blood effects' particles end and the engine hides them.
		scene.controller.mauQuaiList.ForEach (blood => blood.SetActive (false));
		Animator effect = scene.switchSceneEffect.GetComponent<Animator> ();
		for (int i = 0; i < Math.Round (seconds / 0.02f); i++) {
			Engine.Step (0.02f);
			GameObject bossObject = GameObject.FindGameObjectWithTag (Tags.boss12);
			if (bossObject) {
				Animate (bossObject.GetComponent<Boss12> ());
			}
			if (effect.lastTrigger == scene.hash.thuNho) {
				effect.lastTrigger = 0;
				scene.switchSceneEffect.gameObject.SendMessage ("SwitchScene");
				scene.switchSceneEffect.gameObject.SendMessage ("ActiveUnderground");
				Console.WriteLine ("The scene shrinks; stage " + scene.controller.lastScene);
			}
		}
	}

	static void Animate (Boss12 boss) {
		object state = Engine.Get (boss, "bossState");
		if (!state.Equals (bossState)) {
			Console.WriteLine ("Boss " + boss.bossNumber + ": " + state + " at " + boss.transform.position);
			bossState = state;
		}
		Animator anim = boss.GetComponent<Animator> ();
		int trigger = anim.lastTrigger;
		anim.lastTrigger = 0;
		if (trigger == scene.hash.bossATK2) {
			boss.gameObject.SendMessage ("BossAttack2");
			Console.WriteLine ("Boss " + boss.bossNumber + " throws a fireball");
		} else if (trigger == scene.hash.bossDie2) {
			BonusBossItem item = GameObject.Find ("Bonus Item(Clone)").GetComponent<BonusBossItem> ();
			Console.WriteLine ("Boss " + boss.bossNumber + " drops three rewards worth " + item.value);
			boss.gameObject.SendMessage ("DestroyWhenDie");
		}
	}
}
