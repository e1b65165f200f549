/*
 * Runs the scrolling scene each frame. It moves every parallax layer at minecartSpeed, slides
 * spawned obstacles at that speed and clouds at a third of it, and removes them past the left
 * edge. SpawnObstacle and SpawnCloud place a random prefab or sprite just right of view and track
 * it in a private list for later removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParalaxingScript : MonoBehaviour {

	[Range(0,25)]
	public float minecartSpeed = 1;
	
	[SerializeField]
	public List<Sprite> clouds = new List<Sprite>(1);

	[SerializeField]
	public List<GameObject> obstacles = new List<GameObject>(1);

	[SerializeField]
	public List<ParalaxingImage> paralaxingImages = new List<ParalaxingImage>(1);

	List<GameObject> cloudObjs = new List<GameObject>(1);
	List<GameObject> obstacleObjs = new List<GameObject>(1);


	void Start(){
		foreach(ParalaxingImage pImage in paralaxingImages)
		{
			pImage.ParentSprites();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		foreach(ParalaxingImage pImage in paralaxingImages)
		{
			pImage.Move(minecartSpeed);
		}

		foreach(GameObject obs in obstacleObjs)
		{
			obs.transform.position -= new Vector3(1 * Time.deltaTime * minecartSpeed,0,0);
		}
		// Only the first-spawned obstacle is checked, so at most one obstacle is removed per
		// frame.
		if (obstacleObjs.Count > 0) {
			if (obstacleObjs [0].transform.position.x <= (-8 - obstacleObjs [0].GetComponent<SpriteRenderer> ().sprite.rect.width / 100) / 2) {
				Destroy (obstacleObjs [0]);
				obstacleObjs.RemoveAt(0);
			}
		}

		// Iterating over a copy lets the list shrink inside the loop. A removed cloud is still
		// moved once more in this pass, because Destroy takes effect only later in the frame.
		foreach(GameObject cloud in cloudObjs.ToArray())
		{
			if (cloud.transform.position.x <= (-8 - cloud.GetComponent<SpriteRenderer>().sprite.rect.width/100)/2) {
				cloudObjs.Remove(cloud);
				Destroy (cloud);
			}
			cloud.transform.position -= new Vector3(.33f * Time.deltaTime * minecartSpeed,0,0);
		}
	}

		public void SpawnObstacle()
		{
			// The int form of Random.Range excludes its maximum, so the index is always valid for
			// a non-empty list. An empty list would fail on indexing.
			int rand = Random.Range(0, obstacles.Count);
			// The x position is 4 plus half of width/100, the mirror of the removal bound on the
			// left.
			GameObject obstacle = (GameObject)Instantiate (obstacles [rand], new Vector3 (4 + obstacles [rand].transform.GetComponent<SpriteRenderer> ().sprite.rect.width / 200, -1.47f, 0), Quaternion.identity);
			obstacleObjs.Add (obstacle);
		}

		public void SpawnCloud()
		{
			int rand = Random.Range(0, clouds.Count);
			// Spawned just beyond the right edge, at y 2.5 in the sky.
			GameObject cloud = new GameObject ("Cloud");
			cloud.AddComponent<SpriteRenderer> ().sprite = clouds [rand];
			cloud.transform.position = new Vector3 (4 + clouds [rand].rect.width / 200, 2.5f, 0);
			cloudObjs.Add (cloud);
		}
}
