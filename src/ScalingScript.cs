/*
 * Applies zoom each frame as the x and y scale of the trolley and the train, with z kept at 1.
 */
using UnityEngine;

public class ScalingScript : MonoBehaviour {

	[Range(.25f,1)] 
	public float zoom = 1;

	public GameObject trolley, train;

	void Update(){
		trolley.transform.localScale = new Vector3(zoom,zoom,1);
		train.transform.localScale = new Vector3(zoom,zoom,1);
	}

}
