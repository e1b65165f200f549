/*
 * Turns pump axis input into a cart speed on each physics step. The signed difference of the right
 * and left pumps builds up pumpVector, which is clamped to ±pumpVectorCap. Speed grows only while
 * that vector is below the cap.
 */
using UnityEngine;

public class CartSpeed : MonoBehaviour {

	public float decelerationRate = 0.6f;
	public float vectorSpeed = 0.6f;
	public float pumpVectorCap = 2f;
	public float maxSpeed = 250f;

	public bool keyboardControls;

	[Space(5)]

	public float speed;
	public float pumpVector;
	public float pumpSpeed;


	void FixedUpdate () {
		if (keyboardControls == true) {
			pumpSpeed = 2f * Input.GetAxis ("RightPlayerPumpKey") - 2f * Input.GetAxis ("LeftPlayerPumpKey");
		} else {
			pumpSpeed = Input.GetAxis ("RightPlayerPump") - Input.GetAxis ("LeftPlayerPump");
		}

		// This uses the vector from the previous step, because pumpVector is updated below. With
		// cap 2, pumping one side again and again pins the vector at 2 and stops any further gain.
		if (Mathf.Abs (pumpVector) < pumpVectorCap) {
			speed += Mathf.Abs(pumpSpeed) * vectorSpeed;
		}
		speed -= decelerationRate;
		if (speed <= 0) {
			speed = 0;
		} else if(speed >= maxSpeed) {
			speed = maxSpeed;
		}
		pumpVector += pumpSpeed;
		if (pumpVector >= pumpVectorCap) {
			pumpVector = pumpVectorCap;
		} else if (pumpVector <= -pumpVectorCap) {
			pumpVector = -pumpVectorCap;
		}

	}
}
