using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One of a beaten boss's three rewards; each kind shows its own child object.
/// </summary>
public class BonusBossItem : MonoBehaviour {

	[HideInInspector]
	public StickHero stickHero;
	[HideInInspector]
	public GameController gameController;
	public List<GameObject> kinds;
	public int kindItem;
	public int value;

	public void SetKindItem(int kind, int value){
		kindItem = kind;
		this.value = value;
		for (int i = 0; i < kinds.Count; i++) {
			kinds[i].SetActive (i == kind);
		}
	}

}
