using UnityEngine;

public class DisplayPumpVector : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		// simple display pump vector put it at the x axis of the progress bar
		transform.localScale = new Vector3(GameObject.Find("Canvas").transform.FindChild("Text").GetComponent<PumpSpeed>().GetPumpVector(), 1f, 1f);
	}
}
