/*
 * Shows a sprite at scale 11 and 0.8 alpha, spinning 2.1 per second about z. After 0.25 s, alpha
 * falls 3 per second, so the sprite is destroyed about 0.27 s later. It does not pause while the
 * game is stopped.
 */
using UnityEngine;

public class SacleMove : MonoBehaviour
{	public float RARGE_TIME = 0.25f;
	public float RARGE_RARGE = 11.0f;
	public float ROUTEATION_SPEED = 2.1f;
	private float timer;
	
	private float zRotation;

	void Start ()
	{
		Color setColor = new Color(1.0f ,1.0f ,1.0f , 0.8f );
		tk2dSprite sprite = (tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite));
		sprite.color = setColor;
		
		transform.localScale = new Vector3(RARGE_RARGE, RARGE_RARGE,1);
	}

	void Update ()
	{
		timer += Time.deltaTime;
		zRotation += Time.deltaTime * ROUTEATION_SPEED;
		moveBase.setAngleZ(transform,zRotation);
		if(timer <= RARGE_TIME)
		{
		}
		else
		{
			Color setColor = new Color(1.0f ,1.0f ,1.0f , 0.8f-((timer - RARGE_TIME) * 3));

			if(setColor.a <= 0)
			{
				Destroy (gameObject);
			}

			tk2dSprite sprite = (tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite));
			sprite.color = setColor;
		}

	}
}
