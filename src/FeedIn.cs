/*
 * Draws a full-screen black overlay that fades in (FeedIN) or out (FeedOut) at one alpha unit per
 * second. It waits two more seconds at the end value, then destroys itself. Start reparents it
 * under the "LowerLeft" object and fixes its position and scale. Unlike the other effects, it
 * keeps running while the game is stopped.
 */
using UnityEngine;

public class FeedIn : MonoBehaviour
{
	public enum FEED_TYPE
	{
		FeedIN,
		FeedOut,

		Num,
	}
	public const FEED_TYPE TYPE_FEEDIN	= FEED_TYPE.FeedIN;
	public const FEED_TYPE TYPE_FEEDOUT   = FEED_TYPE.FeedOut;
	
	private tk2dSlicedSprite slide;

	public FEED_TYPE feedType;//使用するタイプ!!

	private float alphe;
	private float Nowalphe;

	/// <summary>
	/// Starts counting only after the fade reaches its end value.
	/// </summary>
	private float deleteTime;

	// Use this for initialization
	void Start ()
	{
		GameObject  lowerLeft = GameObject.Find("LowerLeft");//画面の左下の位置
		
		gameObject.transform.parent = lowerLeft.transform;
		
		//画面上に表示させるための座標
		transform.localPosition = new Vector3(0, 0, -696);
		transform.localScale = new Vector3(10, 10, 10);
		slide = (tk2dSlicedSprite)gameObject.GetComponent(typeof(tk2dSlicedSprite));

		//初期化
		switch(feedType)
		{
			case FEED_TYPE.FeedIN:	Nowalphe = 0;break;
			case FEED_TYPE.FeedOut:	Nowalphe = 1;break;
		}
		setAlphe();
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool erase = false;
		switch(feedType)
		{
			case FEED_TYPE.FeedIN:
				if(Nowalphe >= 1.0f)erase = true;
				else Nowalphe += Time.deltaTime * 1.0f;
				break;
			case FEED_TYPE.FeedOut:
				if(Nowalphe <= 0.0f)erase = true;
				else Nowalphe -= Time.deltaTime * 1.0f;
				break;
		}

		if(erase == true)
		{
			deleteTime += Time.deltaTime;
			// The overlay holds its final alpha for 2 s before it is removed.
			if(deleteTime >= 2.0f)Object.Destroy(gameObject);
		}

		setAlphe();

	}

	private void setAlphe()
	{


		// Nowalphe can overshoot by one frame's step (0.98 + 0.03 = 1.01), so the colour is
		// clamped to 0 to 1.
		float setalp = Nowalphe;
		if(setalp >= 1.0f)
		{
			setalp = 1.0f;
		}
		else if(setalp <= 0.0f)
		{
			setalp = 0.0f;
		}

		
		slide.color = new Color(0.0f,0.0f,0.0f, setalp);
	}
}
