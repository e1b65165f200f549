/*
 * Runs each frame of play. It feeds cart speed into the parallax, progress bar, zoom and train
 * position, and spawns scenery when distance crosses set thresholds. KillGame shows the failure UI
 * and freezes time.
 */
using UnityEngine;
using System.Collections;

public class GameManagerScript : MonoBehaviour {

	public ParalaxingScript paralax;
	public CartSpeed cartSpeed;
	public ProgressBarScript progressBar;
	public ScalingScript scalingScript;
	public TrainScript trainScript;

	float topSpeed = 75;
	float obstacleDistance = 5000f;
	float cloudDistance =1000f;

	public GameObject failure;
	public GameObject titleBtn;

	void Update(){
		paralax.minecartSpeed = cartSpeed.speed/10;
		float distanceBefore = progressBar.distanceTraveled;
		progressBar.AddCartProgress (cartSpeed.speed);
		// One obstacle each obstacleDistance and one cloud each cloudDistance travelled.
		if((int)(progressBar.distanceTraveled/obstacleDistance) > (int)(distanceBefore/obstacleDistance))
			paralax.SpawnObstacle ();
		if((int)(progressBar.distanceTraveled/cloudDistance) > (int)(distanceBefore/cloudDistance))
			paralax.SpawnCloud ();
		// Zoom falls from 1 at rest to 0.25 at maxSpeed. For example, a speed of 125 out of 250
		// gives 1 - 0.5*0.75 = 0.625.
		scalingScript.zoom = 1-(cartSpeed.speed/cartSpeed.maxSpeed)*.75f;
		// The train's on-screen x is its lead over the cart in distance units divided by 1000.
		trainScript.SetTrainPosition((progressBar.trainDistanceTraveled - progressBar.distanceTraveled)/1000f);
		// Once the cart beats 75, trainSpeed is raised to the cart's best speed so far and never
		// lowered.
		if(cartSpeed.speed > topSpeed){
			topSpeed = cartSpeed.speed;
			progressBar.trainSpeed = Mathf.Max (progressBar.trainSpeed, topSpeed);
		}
	}
	public void KillGame()
	{
		StartCoroutine (EndGame ());

	}

	public void GameOver() // restart menu
	{
		Application.LoadLevel("Menu");
	}

	IEnumerator EndGame() {
		// Waits 0.25 s before showing the UI. Setting timeScale to 0 then stops all scaled time
		// until something resets it.
		yield return new WaitForSeconds (0.25f);
		failure.SetActive (true);
		titleBtn.SetActive (true);
		Time.timeScale = 0;
	}
}
