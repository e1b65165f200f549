/*
 * Pins the trolley to x 0 each frame and spins it 5 degrees per frame once won is set. Entering a
 * trigger tagged Train ends the game through mgr.KillGame.
 */
using UnityEngine;

public class TrolleyScript : MonoBehaviour {

	public float jumpForce = 5f;
	public bool leftJumping;
	public bool rightJumping;
	private float leftJump = -1.0f;
	private float rightJump = -1.0f;

	public bool triggersHeld;

	public bool isGrounded;
	public bool won;

	public GameObject leftWheel;
	public GameObject rightWheel;

	public GameManagerScript mgr;

	void Update(){
		// The world scrolls past the trolley, so the trolley itself never moves sideways.
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
		if(won)
			transform.Rotate(0,0,5);
	}

	void FixedUpdate()
	{
	}
	
	void OnTriggerEnter2D(Collider2D trigger) // Death trigger
	{

		if(trigger.gameObject.tag == "Train"){
			print ("Game Over");
			mgr.KillGame();
		}
	}
}
