/*
 * Moves the sprite left at minecartSpeed per second and destroys it once x passes -(8 +
 * width/100)/2.
 */
using UnityEngine;

public class ParalaxSprite : MonoBehaviour {

	void Start(){

	}

	public float minecartSpeed;
	public float paralaxModifier;

	void Update () {
		if(transform.position.x <= (-8 - GetComponent<SpriteRenderer>().sprite.rect.width/100)/2)
			Destroy(gameObject);
		transform.position -= new Vector3(1 * Time.deltaTime * minecartSpeed,0,0);
	}

}
