/*
 * Plays a marker along a list of route cells. Once 0.15 seconds have built up, each update moves
 * the sprite to the next cell, rotates it toward the cell after that, and spawns a route effect
 * there. After the last cell it wraps to the first and waits STOP_TIMER_MAX seconds.
 * BeginAnimation and EndAnimation only toggle visibility and the play flag, and the cells come
 * from SetLoadList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

[Serializable()]
public class RouteData : ISerializable
{
	public int test;

	public RouteData()
	{

	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
	}
}

public class RouteAnimation
{
	private const int Size = 64;    //モンスターの一辺のピクセル数
	public const int SpriteNum = 30; //6*5
	private const float AnimationSpeed = 0.15f;//アニメーションの切り替え間隔(秒)

	/// <summary>
	/// Pause in seconds, applied each time playback wraps back to the first cell.
	/// </summary>
	private const float STOP_TIMER_MAX = 4.5f;



	private GameObject mBody;
	private tk2dAnimatedSprite mAnimation;                       //モンスターをアニメーション制御	
	private int mAnimationPosition;                    //モンスターのアニメーションを制御する為のカウンタ
	private float fAnimationCount;                    //モンスターのアニメーションを制御する為のカウンタ

	private bool mbPlay;
	private List<MapRoute.RouteCell> mPlayData;


	private float stopArrowMoveTimer = 0;
	public RouteAnimation(GameObject body, tk2dAnimatedSprite animation)
	{
		mBody = body;
		mAnimation = animation;
		mbPlay = false;
	}

	public tk2dAnimatedSprite AnimationObject
	{
		get { return mAnimation; }
	}
	
	public void ResetAnimation()
	{
		fAnimationCount = 0f;
		mAnimationPosition = 0;
	}
	
	/// <summary>
	/// An empty list passes this check, but update then reads element 0, so the list needs at least
	/// one cell.
	/// </summary>
	private bool isValidAnimation()
	{
		if (mbPlay == false ||
		    mAnimation == null ||
		    mPlayData == null)
		{
			return false;
		}
		return true;
	}
	
	public void update()
	{
		if(GameManager.isGameStop() || GameManager.Instance.GetFlow()!=GameManager.GameFlow.GamePlay)
		{
			return;
		}

		// The timer starts at 0, so even the first update only counts down. With 10 cells, one
		// loop takes about 1.5 s of movement plus a 4.5 s pause.
		if(stopArrowMoveTimer >= 0)
		{
			stopArrowMoveTimer -=Time.deltaTime;
			return;
		}


		if(isValidAnimation())
		{
			fAnimationCount += Time.deltaTime;
			if (fAnimationCount > AnimationSpeed)
			{
				mAnimationPosition++;
				if(mAnimationPosition>=mPlayData.Count)
				{
					mAnimationPosition = 0;
					stopArrowMoveTimer = STOP_TIMER_MAX;
				}

				MapRoute.RouteCell cell = mPlayData[mAnimationPosition];

				//画面の座標を修正
				mAnimation.transform.localPosition = new Vector3(MapGrid.GetScreenFromCellX(cell.x) +32.0f
				                                                 , MapGrid.GetScreenFromCellY(cell.y)+32.0f
				                                                 , 0);

				// The last cell has no successor, so its rotation stays as it was and the effect
				// receives angle 0.
				float angle = 0;

				//進行方向に合わせて回転等の調整


				if (mAnimationPosition + 1 < mPlayData.Count)
				{
					Vector2 direction = mPlayData[mAnimationPosition + 1].Position - cell.Position;
					if(direction.x<0)
					{
						angle = 180;
					}
					else if(direction.x>0)
					{
						angle = 0;
					}
					else if(direction.y<0)
					{
						angle = 270;
					}
					else if(direction.y>0)
					{
						angle = 90;
					}
					mAnimation.transform.localEulerAngles = new Vector3(0, 0, angle);
				}





				GameObject effect = charaStatics.createEffect("RouteEffect",mAnimation.transform.localPosition,true);
				if(effect!=null){effectRoute routeEffect = effect.GetComponent<effectRoute>();
					routeEffect.SetAngle(angle);
				}

				fAnimationCount = 0;
			}
		}
	}

	public void SetLoadList(List<MapRoute.RouteCell> list)
	{
		mPlayData = list;
	}

	/// <summary>
	/// Does not reset the position, so restarting resumes where playback stopped; call
	/// ResetAnimation to begin at the first cell.
	/// </summary>
	public void BeginAnimation(List<MapRoute.RouteCell> list)
	{
		if (mbPlay == true)
		{
			EndAnimation();
		}
		if (AnimationObject != null)
		{
			AnimationObject.renderer.enabled = true;
		}
		mbPlay = true;
	}
	
	public void EndAnimation()
	{
		if (AnimationObject != null)
		{
			AnimationObject.renderer.enabled = false;
		}
		mbPlay = false;
	}
}
