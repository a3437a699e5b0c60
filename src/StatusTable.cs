/*=========================================================
*	各ステータスのIF変数を類型テーブル構造体
===========================================================*/
using UnityEngine;

/*=========================================
 *  基礎ステータスのテーブル
 ==========================================*/
[System.Serializable]
public class StatusTable
{
	public const int MAX_CHARA_STATUS = 10;
	/// <summary>
	/// Boundary of the stored part: indices 0..8 read the table directly, and index 9 and above
	/// start from entry 9.
	/// </summary>
	public const int MAX_DEF_STATUS = 9;
	/// <summary>
	/// Level cap checked by StageSetting.TryLevelupNiwatori.
	/// </summary>
	public const int MAX_CHARA_LV = 98;
	public const int MAX_CHARA_DRAWE_LV = 9;
	/// <summary>
	/// Length of each table array. It equals BaseIndex.Num, so every BaseIndex value is a valid
	/// slot.
	/// </summary>
	public const int TableLength = 99;
	
	/// <summary>
	/// Extra money per BaseIndex step in GetUpdateCostMoney.
	/// </summary>
	private const int UpgradeCostUp = 50;
	
	/// <summary>
	/// Zero-based: BaseLv1 is 0, so a stored level n is cast directly to the index.
	/// </summary>
	public enum BaseIndex
	{
		BaseLv1 = 0,
		BaseLv2,
		BaseLv3,
		BaseLv4,
		BaseLv5,
		BaseLv6,
		BaseLv7,
		BaseLv8,
		BaseLv9,
		BaseLv10,
		
		BaseLv11,
		BaseLv12,
		BaseLv13,
		BaseLv14,
		BaseLv15,
		BaseLv16,
		BaseLv17,
		BaseLv18,
		BaseLv19,
		BaseLv20,
		
		BaseLv21,
		BaseLv22,
		BaseLv23,
		BaseLv24,
		BaseLv25,
		BaseLv26,
		BaseLv27,
		BaseLv28,
		BaseLv29,
		BaseLv30,
		
		BaseLv31,
		BaseLv32,
		BaseLv33,
		BaseLv34,
		BaseLv35,
		BaseLv36,
		BaseLv37,
		BaseLv38,
		BaseLv39,
		BaseLv40,
		
		BaseLv41,
		BaseLv42,
		BaseLv43,
		BaseLv44,
		BaseLv45,
		BaseLv46,
		BaseLv47,
		BaseLv48,
		BaseLv49,
		BaseLv50,
		
		BaseLv51,
		BaseLv52,
		BaseLv53,
		BaseLv54,
		BaseLv55,
		BaseLv56,
		BaseLv57,
		BaseLv58,
		BaseLv59,
		BaseLv60,
		
		BaseLv61,
		BaseLv62,
		BaseLv63,
		BaseLv64,
		BaseLv65,
		BaseLv66,
		BaseLv67,
		BaseLv68,
		BaseLv69,
		BaseLv70,
		
		BaseLv71,
		BaseLv72,
		BaseLv73,
		BaseLv74,
		BaseLv75,
		BaseLv76,
		BaseLv77,
		BaseLv78,
		BaseLv79,
		BaseLv80,
		
		BaseLv81,
		BaseLv82,
		BaseLv83,
		BaseLv84,
		BaseLv85,
		BaseLv86,
		BaseLv87,
		BaseLv88,
		BaseLv89,
		BaseLv90,
		
		BaseLv91,
		BaseLv92,
		BaseLv93,
		BaseLv94,
		BaseLv95,
		BaseLv96,
		BaseLv97,
		BaseLv98,
		BaseLv99,
		Num,
	};
	/// <summary>
	/// Per-type domestic level caps, indexed by DomesticStatus value in
	/// StageSetting.TryLevelupDomestic.
	/// </summary>
	public static int[] MAX_STATUS_LV = {99,25,99,30,17};
	
	public int[] AttackBaseTable;
	public int[] LifeBaseTable;
	public int[] SpeedBaseTable;
	public int[] RangeBaseTable;
	public int[] BlowBaseTable;
	public int[] LargeBaseTable;
	
	public int[] TraningBaseTable;
	public int[] FactoryBaseTable;
	public int[] DefenseBaseTable;
	public int[] FarmingBaseTable;
	public int[] SoldierTable;
	
	/// <summary>
	/// Missing, Recovery and specal have no case in GetValue and yield 0 there.
	/// </summary>
	public enum StatusType
	{
		Missing = 0,
		
		Attack,
		Life,
		Speed,
		Range,
		Blow,
		Large,
		
		Recovery,
		specal,
	}
	
	/// <summary>
	/// Each allocated table starts with every value at zero.
	/// </summary>
	public StatusTable()
	{
		AttackBaseTable = new int[TableLength];
		LifeBaseTable =  new int[TableLength];
		SpeedBaseTable =  new int[TableLength];
		RangeBaseTable =  new int[TableLength];
		BlowBaseTable =  new int[TableLength];
		TraningBaseTable =  new int[TableLength];
		FactoryBaseTable =  new int[TableLength];
		DefenseBaseTable =  new int[TableLength];
		FarmingBaseTable =  new int[TableLength];
		SoldierTable = new int[TableLength];
	}
	
	/**
	 * レベルに応じた攻撃力
	 */
	public int GetAttack(StatusTable.BaseIndex index)
	{
		// A negative index falls back to entry 0. Beyond the stored part, each level adds 2; for
		// example, index 12 gives entry 9 plus 6.
		int value = AttackBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = AttackBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  AttackBaseTable[MAX_DEF_STATUS] + ((int)index - MAX_DEF_STATUS) * 2;
		}
		return value;
	}
	/**
	 * レベルに応じた体力
	 */
	public int GetLife(StatusTable.BaseIndex index)
	{
		// Past index 9, life grows by 10 per level, so index 11 gives entry 9 plus 20.
		int value = LifeBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = LifeBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  LifeBaseTable[MAX_DEF_STATUS] + ((int)index - MAX_DEF_STATUS) * 10;
		}
		return value;
	}
	/**
	 * レベルに応じた速さ
	 */
	public int GetSpeed(StatusTable.BaseIndex index)
	{
		// Speed stays flat at entry 9 for every higher index.
		int value = SpeedBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = SpeedBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  SpeedBaseTable[MAX_DEF_STATUS];
		}
		return value;
	}
	/**
	 * レベルに応じた射程
	 */
	public int GetRange(StatusTable.BaseIndex index)
	{
		// Range stays flat at entry 9 for every higher index.
		int value = RangeBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = RangeBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  RangeBaseTable[MAX_DEF_STATUS];
		}
		return value;
	}
	/**
	 * レベルに応じたふき飛ばす力
	 */
	public int GetBlow(StatusTable.BaseIndex index)
	{
		// Blow stays flat at entry 9 for every higher index.
		int value = BlowBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = BlowBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  BlowBaseTable[MAX_DEF_STATUS];
		}
		return value;
	}
	/**
	 * レベルに応じた大きさ
	 */
	public int GetLarge(StatusTable.BaseIndex index)
	{
		// Large stays flat at entry 9 for every higher index.
		int value = LargeBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = LargeBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  LargeBaseTable[MAX_DEF_STATUS];
		}
		return value;
	}
	/**
	 * レベルに応じた修練配分
	 */
	public int GetTraning(StatusTable.BaseIndex index)
	{
		// Training gains 1 per level past index 9.
		int value = TraningBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = TraningBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  TraningBaseTable[MAX_DEF_STATUS] + ((int)index - MAX_DEF_STATUS) * 1;
		}
		return value;
	}
	/**
	 * レベルに応じた工房配分
	 */
	public int GetFactory(StatusTable.BaseIndex index)
	{
		// Factory gains 2 per level past index 9, so index 14 gives entry 9 plus 10.
		int value = FactoryBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = FactoryBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  FactoryBaseTable[MAX_DEF_STATUS] + ((int)index - MAX_DEF_STATUS) * 2;
		}
		return value;
	}
	/**
	 * レベルに応じた防御配分
	 */
	public int GetDefense(StatusTable.BaseIndex index)
	{
		// Defense gains 1 per level past index 9.
		int value = DefenseBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = DefenseBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  DefenseBaseTable[MAX_DEF_STATUS] + ((int)index - MAX_DEF_STATUS) * 1;
		}
		return value;
	}
	/**
	 * レベルに応じた農作業配分
	 */
	public int GetFarming(StatusTable.BaseIndex index)
	{
		// Farming gains 1 per level past index 9. AreaInfo.Reset and
		// StageSetting.GetManpowerOneTurn read this value.
		int value = FarmingBaseTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = FarmingBaseTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  FarmingBaseTable[MAX_DEF_STATUS] + ((int)index - MAX_DEF_STATUS) * 1;
		}
		return value;
	}
	/**
	 * レベルに応じた人口修行配分
	 */
	public int GetSoldier(StatusTable.BaseIndex index)
	{
		// Soldier gains 1 per level past index 9. StageSetting.updateUnitMax adds the result to
		// UnitTypeMax.
		int value = SoldierTable[0];
		if((int)index < MAX_DEF_STATUS && (int)index >= 0)			// ベース
		{
			value = SoldierTable[(int)index];
		}
		if((int)index >= MAX_DEF_STATUS)							// 上積み部分
		{
			value =  SoldierTable[MAX_DEF_STATUS] + ((int)index - MAX_DEF_STATUS) * 1;
		}
		return value;
	}
	
	/// <summary>
	/// Dispatches by status type. Any type without a case returns 0.
	/// </summary>
	public int GetValue(StatusTable.StatusType type, StatusTable.BaseIndex index)
	{
		int value = 0;
		switch(type)
		{
			case StatusTable.StatusType.Attack:value = GetAttack(index);break;
			case StatusTable.StatusType.Life:value=GetLife(index);break;
			case StatusTable.StatusType.Speed:value=GetSpeed(index);break;
			case StatusTable.StatusType.Range:value=GetRange(index);break;
			case StatusTable.StatusType.Blow:value=GetBlow(index);break;
			case StatusTable.StatusType.Large:value=GetLarge(index);break;
		}
		return value;
	}
	
	/// <summary>
	/// Dispatches by domestic type. Any type without a case returns 0.
	/// </summary>
	public int GetValue(StageManager.DomesticStatus type, StatusTable.BaseIndex index)
	{
		int value = 0;
		switch(type)
		{
			case StageManager.DomesticStatus.Traning:value = GetTraning(index);break;
			case StageManager.DomesticStatus.Factory:value=GetFactory(index);break;
			case StageManager.DomesticStatus.Defense:value=GetDefense(index);break;
			case StageManager.DomesticStatus.Farming:value=GetFarming(index);break;
			case StageManager.DomesticStatus.Soldier:value=GetSoldier(index);break;
		}
		return value;
	}
	
	/**
	 * レベルに応じたレベルアップ時の必要シンメルの数
	 */
	public int GetUpdateCostCristal(StageManager.DomesticStatus type, StatusTable.BaseIndex index)
	{
		// Integer division truncates the money cost, and any result of 0 or less is raised to 1,
		// so an upgrade never costs zero crystals.
		int value = GetUpdateCostMoney(type, index) / Niwatower.Cristal2Money;
		if(value <= 0) value = 1;
		return value;
	}
	
	/**
	 * レベルに応じたレベルアップ時の必要お金の数
	 */
	public int GetUpdateCostMoney(StageManager.DomesticStatus type, StatusTable.BaseIndex index)
	{
		// The base cost rises by 50 per index, and the surcharges add up. For example, Farming at
		// index 10 costs 100 + 500 + 300 + 1200 = 2100, and Training at index 15 costs 100 + 750 +
		// 300 + 600 = 1750.
		int value = 100 + UpgradeCostUp * (int)index;
		switch(type)
		{
			case StageManager.DomesticStatus.Traning:
			case StageManager.DomesticStatus.Factory:
			case StageManager.DomesticStatus.Defense:
				if((int)index >= 5) value += 300;
				if((int)index >= 15) value += 600;
				break;
			
			case StageManager.DomesticStatus.Farming:
				if((int)index >= 5) value += 300;
				if((int)index >= 10) value += 1200;
				break;
			
			case StageManager.DomesticStatus.Soldier:
				if((int)index >= 5) value += 300;
				if((int)index >= 10) value += 2400;
				break;
		}
		return value;
	}
}
