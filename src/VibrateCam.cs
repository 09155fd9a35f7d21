/*
 * Shakes its object vertically around the y it had when Vibrate was called. The amplitude falls
 * linearly from amplitudeMax to zero over duration, and then the component disables itself.
 */
using UnityEngine;

public class VibrateCam : MonoBehaviour {

	[SerializeField] private float duration = 0.2f;
	[SerializeField] private float amplitudeMax = 0.5f;
	private float amplitude;
	private float originalY;
	private float angularSpeed = 90f;
	private float phaseInitial = 90f;
	private float phase;
	private float amplitudeRestoreSpeed = 1.0f;

	public static VibrateCam cameraVibrator;
	private Transform trans;

	public GameObject evilHands;

	void Awake(){
		cameraVibrator = this;
		// With 0.5 and 0.2 this gives 2.5 units per second, so the amplitude reaches 0 after 0.2
		// seconds.
		amplitudeRestoreSpeed = (amplitudeMax / duration);
		trans = transform;
	}

	public void Vibrate(){
		evilHands.SetActive (true);
		amplitude = amplitudeMax;
		phase = phaseInitial;
		originalY = trans.position.y;
		enabled = true;
	}

	void Update(){
		// The clamp to 0 below makes this exact equality check reachable, ending the shake.
		if(amplitude == 0)
		{
			enabled = false;
			return;
		}

		amplitude -= amplitudeRestoreSpeed * Time.deltaTime;
		if(amplitude < 0) amplitude = 0;
		phase += angularSpeed * Time.deltaTime;
		Vector3 tempVec3 = trans.position;
		tempVec3.y = originalY + Mathf.Cos(phase) * amplitude;
		trans.position = tempVec3;
	}

}
