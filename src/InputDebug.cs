using UnityEngine;

public class InputDebug : MonoBehaviour
{

	public float input;
    
	// Update is called once per frame
	void Update()
	{
		input = Input.GetAxis("Submit");
		if (input != 0)
		{
			Debug.Log("Input Accepted");
		}
	}
}
