/*
 * Sets only the x position of this object, keeping y and z.
 */
using UnityEngine;

public class TrainScript : MonoBehaviour {

	public void SetTrainPosition(float xPos){
		transform.position = new Vector3(xPos, transform.position.y, transform.position.z);
	}
}
