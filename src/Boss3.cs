using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Boss 3: a Boss12 whose attack throws bombs from its hand.
/// </summary>
public class Boss3 : Boss12 {

	public List<BomBoss3> bombs;
	public Transform hand;
	private BomBoss3 heldBom;

	/// <summary>
	/// Animation event: takes a free bomb into the hand.
	/// </summary>
	void GenerateBom(){
		for (int i = 0; i < bombs.Count; i++) {
			if (!bombs[i].gameObject.activeSelf) {
				heldBom = bombs[i];
				heldBom.transform.localScale = Vector3.one;
				heldBom.stickHero = stickHero;
				heldBom.gameController = gameController;
				heldBom.boss3Trans = bossTrans;
				heldBom.Generating (hand.gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// Animation event: throws the held bomb.
	/// </summary>
	void DropBom(){
		if (heldBom) {
			heldBom.Drop ();
			heldBom = null;
		}
	}

}
