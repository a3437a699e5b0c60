/*=========================================================
*	地域管理
===========================================================*/
using UnityEngine;
using System.Collections.Generic;
/*=========================================
 *  ステージデータ
 ==========================================*/
[System.Serializable]
public class AreaInfo
{
	// 基本情報(ステージ開始時に設定)
	private int mBasicManpower;
	/// <summary>
	/// Upper cap enforced by AddManpower. Reset sets it to 70 plus ten times the Farming table
	/// value.
	/// </summary>
	private int mBasicManpowerMax;
	/// <summary>
	/// Running sum of every delta passed to AddManpower, recorded before clamping. A change that
	/// hits the cap or zero is still counted in full.
	/// </summary>
	private int mCountManpower;
	public int mNowManpower;
	private int mEnemyCount = 0;
	private int mNiwatoriCount = 0;
	
	[System.Serializable]
	public class BuildingInfo
	{
		public MapObject Type;
	}
	
	public List<BuildingInfo> BrokenBuidlings;
	
	/// <summary>
	/// Needs StageManager.Instance with Setting and BaseTable ready. For example, a Farming table
	/// value of 3 gives a cap of 100 and a starting manpower of 50.
	/// </summary>
	public void Reset()
	{
		StageSetting setting = StageManager.Instance.Setting;
		StatusTable base_status = StageManager.Instance.BaseTable;
		
		int lv_farm = setting.GetDomesticLevels(StageManager.DomesticStatus.Farming);
		int def_farm = base_status.GetValue(StageManager.DomesticStatus.Farming, (StatusTable.BaseIndex)lv_farm);
		
		mBasicManpowerMax = 70 + def_farm * 10;
		mBasicManpower = mBasicManpowerMax/2;
		mCountManpower = 0;
		mNowManpower = mBasicManpower;
		mEnemyCount = 0;
		mNiwatoriCount = 0;
	}
	
	/*=====================================
	 *   プロパティ
	 *   武力取得
	 *   武力取得
	 ======================================*/
	public int Manpower
	{
		get{ return mNowManpower; }
		// The setter goes through SetManpower, so clamping and the running count apply here too.
		set{ SetManpower(value); }
	}
	
	public int BasicManpowerMax
	{
		get{ return mBasicManpowerMax; }
	}
		
	/*=====================================
	 *   武力を直接指定する
	 *　　維持費の関係で使用
	 ======================================*/
	public void SetManpower(int manpower)
	{
		// Turns an absolute target into a delta. For example, current 40 and target 25 give
		// AddManpower(-15).
		AddManpower( -(mNowManpower - manpower) );
	}
	
	/*=====================================
	 *   武力を計算により奪ったり付与する
	 ======================================*/
	public void AddManpower(int manpower)
	{
		// Clamps to 0..9999 first, then cuts to the cap. With a cap of 100, 90 + 30 gives 120 and
		// ends as 100.
		mNowManpower = Mathf.Clamp(mNowManpower + manpower, 0, 9999);
		if(mNowManpower >= mBasicManpowerMax)
		{
			mNowManpower = mBasicManpowerMax;
		}
		
		mCountManpower += manpower;
	}
	/*=====================================
	 *   指定した武力を使えるのか
	 *  戻り値 : 指定した武力使用可能
	 ======================================*/
	public bool TryUseManpower(int manpower)
	{
		bool usable = false;
		// An equal amount counts as usable. The check does not deduct anything.
		if(mNowManpower >= manpower)
		{
			usable = true;
		}
		
		return usable;
	}
	
	public void AddBrokenBuidling(BuildingInfo info)
	{
		// Null entries are skipped. The list itself is not created here.
		if(info != null)
		{
			BrokenBuidlings.Add(info);
		}
	}
}
