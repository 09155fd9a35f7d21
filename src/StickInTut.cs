using UnityEngine;

/// <summary>
/// The tutorial's hero.
/// </summary>
public class StickInTut : MonoBehaviour {
}
