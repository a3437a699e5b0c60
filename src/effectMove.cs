/*
 * Plays an animated effect and pauses its animation while the game is stopped. It destroys itself
 * after effectCount completed loops, or after 10 s. MOVE_X effects slide sideways at 300 units per
 * second.
 */
using UnityEngine;

public class effectMove : MonoBehaviour
{
	public enum EFFECT_TYPE
	{
		NORMAL,
		MOVE_X,  
		Num
	}
	public int effectCount = 1;
	public EFFECT_TYPE type;

	tk2dAnimatedSprite animeData;

	private float EffectDesTimer;
	// Use this for initialization
	void Start ()
	{
		animeData = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));

		// Hook for subclasses, called once after the sprite is fetched.
		createFirst(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		//停止処理
		if(GameManager.isGameStop())
		{
			Library.AnimeStop(true,gameObject);
			return;
		}
		else
		{
			Library.AnimeStop(false,gameObject);
		}
		//停止処理
		if(GameManager.isGameStop())return;
		
		//アニメーションの終了認識
		if(animeData.Get_A_round_Anime())
		{
			effectCount--;
			// Exact equality, so a count of 0 or less never matches and only the 10 s limit
			// removes the effect.
			if(effectCount == 0)
			{
				Destroy (gameObject);
			}
		}

		EffectDesTimer += Time.deltaTime;
		if(EffectDesTimer >= 10)
		{
			Destroy (gameObject);
		}

		if(type == EFFECT_TYPE.MOVE_X)
		{
			// Only an exact -1 x scale moves right; any other value moves left.
			if(transform.localScale.x == -1)
			{
				transform.localPosition = new Vector3(transform.localPosition.x + Time.deltaTime * 300 ,transform.localPosition.y ,transform.localPosition.z);
			}
			else
			{
				transform.localPosition = new Vector3(transform.localPosition.x - Time.deltaTime * 300 ,transform.localPosition.y ,transform.localPosition.z);
			}
			
		}
	}


	public virtual void createFirst(GameObject obj)
	{
	}
}
