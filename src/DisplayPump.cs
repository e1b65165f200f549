/*
 * Scales this object's height each frame to show one pump axis or half their difference, as chosen
 * by displayPump. The public sum is read by other scripts.
 */
using UnityEngine;

public class DisplayPump : MonoBehaviour {

	public const int RIGHT = 0;
	public const int LEFT = 1;
	public const int SUM = 2;
	public int displayPump;
	public float sum;

	void Update () 
	{
		switch (displayPump) 
		{
			case RIGHT:
				transform.localScale = new Vector3(1f, Input.GetAxis("RightPlayerPump"), 1f);
				break;
			case LEFT:
				transform.localScale = new Vector3(1f, Input.GetAxis("LeftPlayerPump"), 1f);
				break;
			case SUM:
				// Halving keeps the difference of two axes, each in -1..1, within -1..1.
				sum = (Input.GetAxis("RightPlayerPump") - Input.GetAxis("LeftPlayerPump")) / 2;
				transform.localScale = new Vector3(1f,sum,1f);
				break;
			default:
				break;
		}	
	}
}
