/*
 * Tracks cart and train distance and maps both onto a -200..200 bar whose two child markers are
 * placed each frame. Cart distance grows only through AddCartProgress. Reaching distanceToTravel
 * lets the trolley float, stops its deceleration, flags it as won and shows the win UI. SpawnTrain
 * waits for the cart marker to pass -150, then the train advances by trainSpeed each frame.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class ProgressBarScript : MonoBehaviour {

	[Range(-200,200)]
	public float cartProgress = -200;
	public float distanceToTravel = 400000f;

	public float distanceTraveled;
	public float trainDistanceTraveled;

	public float trainSpeed = 115;

	public float trainProgress = -200;
	float spawnTimer = 15;
	bool trainHasSpawned;

	public GameObject trainSprite;
	public GameObject win;
	public GameObject titleBtn;

	void Start(){
		StartCoroutine (SpawnTrain());
	}

	void Update(){
		// Each marker's world x is its bar value divided by 100.
		transform.GetChild(0).GetComponent<RectTransform>().position = new Vector3(trainProgress/100, transform.GetChild(0).GetComponent<RectTransform>().position.y,
		                                                                           transform.GetChild(0).GetComponent<RectTransform>().position.z);
		transform.GetChild(1).GetComponent<RectTransform>().position = new Vector3(cartProgress/100, transform.GetChild(1).GetComponent<RectTransform>().position.y,
		                                                         transform.GetChild(1).GetComponent<RectTransform>().position.z);

		if(trainHasSpawned){
			// The train advances once per frame, and this does not depend on deltaTime.
			trainDistanceTraveled += trainSpeed;
			trainProgress = (trainDistanceTraveled-distanceToTravel)/1000+ 200;
		}
		if(trainProgress >= 200){
			trainProgress = 200;
		}

	}

	public void AddCartProgress(float distanceInFrame){
		distanceTraveled += distanceInFrame;
		// Maps the last 400,000 units onto the bar. At 0 traveled the value is (0-400000)/1000+200
		// = -200, and at 400,000 it is 200.
		cartProgress = (distanceTraveled-distanceToTravel)/1000+ 200;

		if(cartProgress >= 200){
			cartProgress = 200;
		}

		// Once the goal is reached, this block runs again on every later call.
		if(distanceTraveled >= distanceToTravel){
			GameObject.Find("HandTrolley").GetComponent<Rigidbody2D>().gravityScale = -.1f;
			GameObject.Find("HandTrolley").GetComponent<CartSpeed>().decelerationRate = 0;
			GameObject.Find("HandTrolley").GetComponent<TrolleyScript>().won = true;
			trainSprite.collider2D.enabled = false;
			win.SetActive(true);
			titleBtn.SetActive(true);
		}
	}
	IEnumerator SpawnTrain(){
		while(cartProgress <-150) yield return true;
		transform.GetChild(0).gameObject.SetActive(true);
		trainSprite.SetActive(true);
		trainHasSpawned = true;
		yield break;
	}

}
