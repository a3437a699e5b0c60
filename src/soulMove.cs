/*
 * Animates a drifting soul sprite that rises, fades and destroys itself. Its lifetime is random
 * between 0.5 and 0.5 plus SoulSize seconds. After that, alpha falls by 1 per second until the
 * object is removed, and nothing advances while the game is stopped.
 */
using UnityEngine;

public class soulMove : MonoBehaviour {
	
	float lifeTimer;
	
    float randMoveX;
    float randMoveY;
    float MoveTimer;
    private const float MAX_MOVE_TIMER = 0.3f;
	
	public float SoulSize = 1.0f;
	
	tk2dAnimatedSprite animeData ;
		
	// Use this for initialization
	void Start () {
		
		//生存時間
		lifeTimer = Random.Range(0.5f,0.5f + SoulSize);
		
		//移動量ランダム値初期化
		setRandom();
		
		
		animeData = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
		animeData.color = new Color(1.0f,1.0f,1.0f,1.0f);
	    
	    transform.localScale = new Vector3(SoulSize,SoulSize,1.0f);

	}
	
	// Update is called once per frame
	void Update () {
	
		if(GameManager.isGameStop())
    		{
            return;
	    }
	
		lifeTimer -= Time.deltaTime;
		
		if(lifeTimer <= 0 )
		{
			animeData.color = new Color(1.0f,1.0f,1.0f,animeData.color.a - Time.deltaTime);
			if(animeData.color.a <= 0 )
			{
				Destroy(gameObject);
			}
		}
		
		
		MoveTimer += Time.deltaTime;
		if (MoveTimer >= MAX_MOVE_TIMER)
        {
            setRandom();
        }
        
        // Drift is per frame, not scaled by frame time: y rises 0.5 to 1.5 units and x wanders up
        // to 0.9, re-rolled every 0.3 seconds.
        transform.localPosition = new Vector3(transform.localPosition.x + randMoveX,transform.localPosition.y + randMoveY,transform.localPosition.z);
	}
	
	private void setRandom()
    {
        randMoveX = Random.Range(-0.9f,0.9f);
        randMoveY = Random.Range(0.5f,1.5f);
        MoveTimer = 0;
    }
}
