/*
 * Bobs an arrow at 12 units per second, first downward, reversing direction every 0.9 s. Paused
 * time does not count, so after about 1 s of unpaused time it is destroyed. That means it reverses
 * only once.
 */
using UnityEngine;

public class arrowMove : MonoBehaviour
{
	private const float MOVE_MAX = 0.9f;
	private const float ERASE_MAX = 1.0f;

	private float EraseTime = ERASE_MAX;
	private float moveTime;
	private bool up;
	
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public int ArrowType;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		//停止処理
		if(GameManager.isGameStop())return;

		EraseTime -= Time.deltaTime;
		if(EraseTime <= 0.0f)
		{
			Destroy (gameObject);
		}

		float addPos = Time.deltaTime * 12;
		if(!up)
		{
			addPos *= -1;
		}
		moveTime += Time.deltaTime;
		Vector3 pos = new Vector3(transform.localPosition.x, transform.localPosition.y + addPos, transform.localPosition.z);

		transform.localPosition = pos;

		if(moveTime > MOVE_MAX)
		{
			moveTime = 0;
			if(up){up = false;}
			else  {up = true; }
		}
	}
}
