using UnityEngine;

public class PumpSpeed : MonoBehaviour {

	public float speed;
	public float pumpVector;
	public float gotSum;
	public float vectorSpeed = 0.2f; // how fast vector accumulates
	public float vectorCap = 5.0f;   // cap vector
	public float rateOfDeceleration = 1f; // rate of deceleration

	/// <summary>
	/// Adds speed from pump input only while the vector is under its cap, and decays it each step.
	/// </summary>
	void FixedUpdate () 
	{
		// gets sum of left  and right pump
		gotSum = GameObject.Find("verticalbarSUM").GetComponent<DisplayPump>().sum;

		pumpVector += gotSum * vectorSpeed; // add/subtracts to vector
		if (pumpVector >= vectorCap) 
		{ 
			pumpVector = vectorCap;
		}
		else if (pumpVector <= -vectorCap) 
		{
			pumpVector = -vectorCap;
		}

		// increment to speed while pumpVector is below the cap
		if (Mathf.Abs (pumpVector) < vectorCap) 
		{
			// This runs after clamping, so a vector at the cap adds no speed that step.
			speed += Mathf.Abs(gotSum);
		}

		// decelerate every step
		speed -= rateOfDeceleration;
		if (speed <= 0)
		{
			speed = 0;
		}

		// simple text display
			gameObject.GetComponent<UnityEngine.UI.Text>().text = "Current Speed: " + speed;
	}

	public float GetPumpVector()
	{
		// Normalized to -1..1 for display.
		return pumpVector/vectorCap;
	}
}
