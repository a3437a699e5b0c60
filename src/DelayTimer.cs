/*=========================================================
*	地響きや吸い込みといったゲームシステムと設置物の保管を
*	支えるクラス
===========================================================*/
using UnityEngine;

/*=========================================
 *  タイマー
 ==========================================*/
[System.Serializable]
public class DelayTimer
{
	/// <summary>
	/// Remaining seconds per StageManager.DelayType. Zero or below means ready.
	/// </summary>
	public float[] mDelayTimer;
	/// <summary>
	/// Last duration given to SetDelay per slot. Reset and ResetAll restore from it, and
	/// GetProgressRate divides by it.
	/// </summary>
	public float[] mSetupTime;
	
	/**
	 * 初期化
	 */
	public DelayTimer(StageSetting setting)
	{
		
		// Both arrays are sized by DelayType.Num, so any valid index works for both.
		mDelayTimer = new float[ (int)StageManager.DelayType.Num ];
		mSetupTime = new float[(int)StageManager.DelayType.Num];
	}
	
	/**
	 * 初期化
	 */
	public void Init()
	{
		// Zeroes only positive timers, making every slot ready. Setup times are kept, so ResetAll
		// can restart them.
		for(int i = 0; i < mDelayTimer.Length; ++i)
		{
			if(mDelayTimer[i] > 0.0f)
			{
				mDelayTimer[i] = 0.0f;
			}
		}
	}
	
	/**
	 * 更新
	 * 
	 * @param	deltaTime	前回からの経過時間
	 */
	public void Update(float deltaTime)
	{
		// Once the game shows its result, each update clears both timers and setup times. A
		// stopped game freezes the countdown without clearing it.
		if( GameManager.isGameResult() )
		{
			ResetAllGameEnd();
			return;
		}
		
		if( GameManager.isGameStop() )
		{
			return;
		}
		for(int i = 0; i < mDelayTimer.Length; ++i)
		{
			if(mDelayTimer[i] > 0.0f)
			{
				mDelayTimer[i] -= deltaTime;
				// Clamping at zero keeps isReady true and GetProgressRate at exactly 1.
				if(mDelayTimer[i] < 0.0f)
				{
					mDelayTimer[i] = 0.0f;
				}
			}
		}
	}
	
	/**
	 * 実行準備が整ったかを返す
	 * 
	 * @param	index	タイマーを指定する配列指定
	 */
	public bool isReady(int index)
	{
		bool bReady = false;
		
		// An out-of-range index reports not ready.
		if(0 <= index && index < mDelayTimer.Length)
		{
			bReady = (mDelayTimer[index] <= 0.0f);
		}
		
		return bReady;
	}
	
	/**
	 * ゲーム終終了によるタイマー停止
	 */
	public void ResetAllGameEnd()
	{
		for(int i = 0; i < mDelayTimer.Length; ++i)
		{
			mDelayTimer[i] = 0.0f;
			mSetupTime[i] = 0.0f;
		}
	}
	
	/**
	 * 全てのタイマーをリセットしなおす
	 */
	public void ResetAll()
	{
		for(int i = 0; i < mDelayTimer.Length; ++i)
		{
			mDelayTimer[i] = mSetupTime[i];
		}
	}
	
	/**
	 * タイマーをリセットしなおす
	 * 
	 * @param	index	タイマーを指定する配列指定
	 */
	public void Reset(int index)
	{
		if(0 <= index && index < mDelayTimer.Length)
		{
			mDelayTimer[index] = mSetupTime[index];
		}
	}
	
	/**
	 * セットをしなおす
	 * 
	 * @param	index	タイマーを指定する配列指定
	 * @param	delay	設定する時間
	 */
	public void SetDelay(int index, float delay)
	{
		if(0 <= index && index < mDelayTimer.Length)
		{
			mSetupTime[index] = delay;
			mDelayTimer[index] = delay;
		}
	}
	
	/**
	 * 残り時間の割合を返す
	 * 
	 * @param	index	タイマーを指定する配列指定
	 */
	public float GetProgressRate(int index)
	{
		float rate  = 0.0f;
		if(0 <= index && index < mDelayTimer.Length)
		{
			if(mSetupTime[index] > 0.0f)
			{
				// Elapsed share of the duration. For example, setup 10 with 4 left gives 0.6, and
				// a setup of 0 gives 0.
				rate =  (mSetupTime[index] - mDelayTimer[index]) / mSetupTime[index];
			}
		}
		
		return rate;
	}
}
