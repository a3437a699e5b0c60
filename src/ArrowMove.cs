/*
 * Makes this object's sprite pulse horizontally. Its x scale grows by 4 per second for two
 * seconds, then shrinks for two, and y stays at 50 and z at 1.
 */
using UnityEngine;


public class ArrowMove : MonoBehaviour
{
	private tk2dSprite sprite;
	private const float MAX_TIMER = 2.0F;
	private float nowTimer = 0.0F;
	
	private bool bigFlag = true;
	
	void Start(){	
		this.sprite = (tk2dSprite)base.gameObject.GetComponent(typeof(tk2dSprite));
	}
	
	void Update(){	
		this.nowTimer += Time.deltaTime;
		if(this.nowTimer >= MAX_TIMER){
			this.nowTimer = 0.0F;
			if (this.bigFlag == true) {
				this.bigFlag = false;
			}else{
				this.bigFlag = true;
			}
		}
		
		// Over one 2-second phase this adds or removes about 8 units of x scale.
		float term = Time.deltaTime * 4.0F;
		if(bigFlag){
			this.sprite.scale = new Vector3(this.sprite.scale.x + term,50,1);
		}else{
			this.sprite.scale = new Vector3(this.sprite.scale.x - term,50,1);
		}
	}
}
