/*
 * A serializable layer of background sprites that scroll sideways and wrap. Move shifts each
 * sprite by scrollSpeed times the modifier per second. When a sprite passes the edge it is moving
 * toward, ResetToStart carries it to the opposite edge. SetSpacing then chains the sprites from
 * the leftmost one. ParentSprites attaches the sprites under parent.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ParalaxingImage{

	[SerializeField]
	public List<GameObject> sprites = new List<GameObject>(2);
	
	const int screenSizeToWorld = 8;//in world units

	public bool movesLeft;
	public float scrollSpeed = 4;
	float spacing;
	public GameObject parent;

	/// <summary>
	/// Neither constructor is used; instances come from serialized inspector data.
	/// </summary>
	ParalaxingImage(float speed, bool movesLeftBool){
		scrollSpeed = speed;
		movesLeft = movesLeftBool;
	}
	ParalaxingImage(float speed,bool direction, GameObject parentObj){
		scrollSpeed = speed;
		movesLeft = direction;
		parent = parentObj;
		ParentSprites();
	}
	public void ParentSprites(){
		foreach(GameObject sprite in sprites)
		{
			sprite.transform.parent = parent.transform;
		}
	}
	/// <summary>
	/// The modifier scales scrollSpeed. A negative value reverses the motion, but the edge checks
	/// still follow movesLeft.
	/// </summary>
	public void Move(float minecartModifier){
		foreach(GameObject sprite in sprites)
		{
			if(movesLeft){
				// The bound is half of 8 plus the sprite's width/100. A sprite 400 px wide wraps
				// at x <= -6.
				if (sprite.transform.position.x <= (-screenSizeToWorld - sprite.GetComponent<SpriteRenderer>().sprite.rect.width/100)/2)
					ResetToStart(sprite);
				sprite.transform.position -= new Vector3(scrollSpeed * Time.deltaTime * minecartModifier,0,0);
			}else{
				if(sprite.transform.position.x >= (screenSizeToWorld + sprite.GetComponent<SpriteRenderer>().sprite.rect.width/100)/2 )
					ResetToStart(sprite);
				sprite.transform.position += new Vector3(scrollSpeed*Time.deltaTime*minecartModifier,0,0);
			}
		}
		// Spacing is reapplied after every move, so every sprite except the leftmost gets its x
		// recomputed each frame.
		SetSpacing ();
	}
	
	public void ResetToStart(GameObject sprite){
		if(movesLeft){
			// Any overshoot past the bound is kept. With width 400, a sprite at -6.1 moves to 6 +
			// (-0.1) = 5.9.
			sprite.transform.position = new Vector3((screenSizeToWorld + sprite.GetComponent<SpriteRenderer>().sprite.rect.width/100)/2 + 
			(sprite.transform.position.x - (-screenSizeToWorld - sprite.GetComponent<SpriteRenderer>().sprite.rect.width/100)/2),
			sprite.transform.position.y,
			sprite.transform.position.z);
		}else{
			sprite.transform.position = new Vector3((-screenSizeToWorld - sprite.GetComponent<SpriteRenderer>().sprite.rect.width/100)/2 +
			(sprite.transform.position.x - (screenSizeToWorld + sprite.GetComponent<SpriteRenderer>().sprite.rect.width/100)/2),
			sprite.transform.position.y,
			sprite.transform.position.z);
		}
	}
	public void SetSpacing(){
		float minXPos = 0;
		int minXIndex = 0;

		// The division is done in integers first. With 3 sprites, 8/3 is 2, so spacing is 2*1.5 =
		// 3.
		spacing = screenSizeToWorld/sprites.Count*1.5f;

		for(int i = 0; i < sprites.Count; i++) // finding the smallest x value
		{
			// The i == 0 test seeds the minimum with the first sprite. Without it, minXPos would
			// stay 0 when every sprite lies right of 0.
			if(sprites[i].transform.position.x < minXPos || i == 0){
				minXPos = sprites[i].transform.position.x;
				minXIndex = i;
			}
		}

		// Walks the ring of indices from the leftmost sprite. Each sprite goes at the previous
		// one's x plus spacing plus a quarter of its own width/100. The leftmost sprite stays
		// where it is.
		for(int i=minXIndex; i < minXIndex+sprites.Count;i++){

			if(i != minXIndex){
				// When the index wraps to sprite 0, its predecessor is the last sprite, found by
				// (i-1)%Count.
				if(i%sprites.Count == 0){
					sprites[0].transform.position = new Vector3(sprites[(i-1)%sprites.Count].transform.position.x 
					                                            + spacing + sprites[0].GetComponent<SpriteRenderer>().sprite.rect.width/400,
					                                            sprites[0].transform.position.y,
					                                            sprites[0].transform.position.z);
				}
				else{
					sprites[(i%sprites.Count)].transform.position = new Vector3(sprites[(i%sprites.Count)-1].transform.position.x 
					                                                            + spacing + sprites[(i%sprites.Count)].GetComponent<SpriteRenderer>().sprite.rect.width/400,
					                                                            sprites[(i%sprites.Count)].transform.position.y,
					                                                            sprites[(i%sprites.Count)].transform.position.z);
				}
			}
		}
	}
}
