/*
 * Moves an animated sprite through three phases tied to a hero and a camera. It flies in from left
 * of the camera to a point up and left of the hero, wanders between random offsets above the hero,
 * then flies toward a point up and right of the camera. Enabling resets its position and the
 * phase; Appear and Disappear switch phases from outside.
 */
using UnityEngine;

public class AngelInTut : MonoBehaviour {
  private Transform trans;

  public StickInTut stickInTut;

  public Transform heroTrans;

  private Vector3 dest;

  public float speed;

  public AngelInTutState angelState;

  public float appearSpeed;

  public float idleSpeed;

  public float disappearSpeed;

  public Transform cameraTrans;

  private Animator anim;

  public HashIDs hash;

	// Use this for initialization
	void Awake() {
    trans = this.transform;
    anim = this.GetComponent<Animator>();
	}

  void Update() {
    switch (angelState) {
      case AngelInTutState.APPEAR:
        anim.SetTrigger(hash.angelFly);
        trans.position = Vector3.MoveTowards(trans.position, new Vector3(heroTrans.position.x - 1.2f, heroTrans.position.y + 2f, 2f), appearSpeed * Time.deltaTime);

        // This is the same point that the line above moves toward.
        if ((trans.position - new Vector3(heroTrans.position.x - 1.2f, heroTrans.position.y + 2f, 2f)).magnitude < 0.1f) {
          angelState = AngelInTutState.IDLE;
          anim.SetTrigger(hash.angelIdle);
   
          // The offset is relative to the hero, with x between -1 and 0 and y between 1 and 3, so
          // the wander target follows the hero as he moves.
          dest = new Vector3(Random.Range(-1f, 0f), Random.Range(1f, 3f), 0f);
        }
        break;
      case AngelInTutState.IDLE:
        anim.SetTrigger(hash.angelIdle);

        trans.position = Vector3.MoveTowards(trans.position, heroTrans.position + dest, idleSpeed * Time.deltaTime);

        // Within 0.1 units a new offset is drawn, so the angel keeps wandering.
        if ((trans.position - (heroTrans.position + dest)).magnitude < 0.1f) {
          dest = new Vector3(Random.Range(-1f, 0f), Random.Range(1f, 3f), 0f);
        }
        break;
      case AngelInTutState.DISAPPEAR:
        anim.SetTrigger(hash.angelFly);

        // No arrival check, so the state stays DISAPPEAR until changed elsewhere.
        trans.position = Vector3.MoveTowards(trans.position, new Vector3(cameraTrans.position.x + 5f, cameraTrans.position.y + 5f, 2f), disappearSpeed * Time.deltaTime);
        break;
      default:
        break;
    }
  }

  void OnEnable() {
    angelState = AngelInTutState.APPEAR;
    // Uses trans, which Awake has already set.
    trans.position = cameraTrans.position + Vector3.left * 8 + Vector3.down * 1;
  }

  public void Appear() {
    anim.SetTrigger(hash.angelFly);
    angelState = AngelInTutState.APPEAR;
  }

  public void Disappear() {
    anim.SetTrigger(hash.angelFly);
    angelState = AngelInTutState.DISAPPEAR;
  }
}
