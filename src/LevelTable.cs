/*
 * Gives a unit its stats by level and its upgrade costs. GetValue uses the LevelEvent of the
 * matching type with the highest level at or below the requested level; if none matches, it reads
 * the shared base table on StageManager.Instance, casting the level straight to a BaseIndex. The
 * per-stat getters clamp the level, scale the value by the rate fields and favour the stat named
 * by LVUP_TYPE. LevelEvent values also come from that shared table, so StageManager.Instance must
 * exist before any getter is called. StatusBox just holds the attack effect data passed to its
 * constructor.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelTable {

	public StatusTable.StatusType LVUP_TYPE;
	public StatusTable.StatusType LVUP_TYPE_DRAW;

	public int[] specialPowerValue;//どれだけ戦闘力が上がっているか
	public LevelEvent[] EventTable;

	public StatusTable.BaseIndex DefaultIndexAtk = StatusTable.BaseIndex.BaseLv1;
	public StatusTable.BaseIndex DefaultIndexLife = StatusTable.BaseIndex.BaseLv1;
	public StatusTable.BaseIndex DefaultIndexSpeed = StatusTable.BaseIndex.BaseLv1;
	public StatusTable.BaseIndex DefaultIndexRange = StatusTable.BaseIndex.BaseLv1;
	public StatusTable.BaseIndex DefaultIndexBlow = StatusTable.BaseIndex.BaseLv1;
	public float AtkRate = 1f;
	public float LifeRate = 1f;
	public float SpeedRate = 1f;
	public float RangeRate = 1f;
	public float BlowRate = 1f;

	public int i_CreateCost=100;
	public int i_UpdateCostBase = 1;

	/// <summary>
	/// Only the five listed types have their own field; any other type returns BaseLv1.
	/// </summary>
	public StatusTable.BaseIndex GetDefaultIndex(StatusTable.StatusType type)
	{
		StatusTable.BaseIndex value = StatusTable.BaseIndex.BaseLv1;
		switch(type)
		{
		case StatusTable.StatusType.Attack:
			value = this.DefaultIndexAtk; break;
		case StatusTable.StatusType.Life:
			value = this.DefaultIndexLife; break;
		case StatusTable.StatusType.Speed:
			value = this.DefaultIndexSpeed; break;
		case StatusTable.StatusType.Range:
			value = this.DefaultIndexRange; break;
		case StatusTable.StatusType.Blow:
			value = this.DefaultIndexBlow; break;
		}
		return value;
	}



	public int GetValue(StatusTable.StatusType type, int level)
	{
		int value = 0;

		// Get Level Event Max Level
		int max_level = -1;
		LevelEvent hit_event = null;
		// With Attack events at levels 3 and 5, a request for level 4 picks the level 3 event, and
		// level 7 picks the level 5 event.
		foreach(LevelEvent Event in this.EventTable)
		{
			if(Event.Type == type && Event.Level <= level)
			{
				// Because the test is strict, the first of two events with equal levels wins.
				// Since max_level starts at -1, an event with a negative level never matches.
				if(Event.Level > max_level)
				{
					max_level = Event.Level;
					hit_event = Event;
				}
			}
		}

		if(hit_event != null && max_level >= 0)
		{
			// Value returns 0 for types outside its switch, such as Large, even when an event
			// matches.
			value = hit_event.Value;
		}
		else
		{
			// The level is used as the raw BaseIndex value, so level 0 maps to the enum member
			// whose value is 0.
			StatusTable.BaseIndex index = (StatusTable.BaseIndex)level;

			value = StageManager.Instance.BaseTable.GetValue(type, index);
		}

		return value;
	}



	public int GetAttack(int level)
	{
		// The value is truncated before the bonus. For example, base 10 with AtkRate 1.5 gives 15;
		// if LVUP_TYPE is Attack, 15 times 1.25 is 18.75, which returns 18.
		float value = (int) (GetValue(StatusTable.StatusType.Attack, level) * AtkRate);
		
		if(this.LVUP_TYPE == StatusTable.StatusType.Attack)
		{ 
			return (int) (value * 1.25f);
		}
		
		return (int) value;
	}



	public int GetLife(int level)
	{
		float value = (int) (GetValue(StatusTable.StatusType.Life, level) * LifeRate);
		
		if(this.LVUP_TYPE == StatusTable.StatusType.Life)
		{ 
			return (int) (value * 1.25f);
		}
		
		return (int) value;
	}



	public float GetSpeed(int level)
	{
		// The level is capped at 9. Stats other than LVUP_TYPE always read level 0, so only the
		// upgrade stat grows.
		if(level >= 10)
		{
			level = 9;
		}
		
		if(this.LVUP_TYPE != StatusTable.StatusType.Speed)
		{ 
			level = 0;
		}
		
		// A table value of 150 with SpeedRate 1 gives 1.5.
		return GetValue(StatusTable.StatusType.Speed, level) * SpeedRate / 100.0f;
	}



	public float GetRange(int level)
	{
		if(level >= 10)
		{
			level = 9;
		}
		
		if(this.LVUP_TYPE != StatusTable.StatusType.Range)
		{ 
			level = 0;
		}
		else
		{
		}
		
		return GetValue(StatusTable.StatusType.Range, level) * RangeRate;
	}

	public float GetLarge(int level)
	{
		if(level >= 10)
		{
			level = 9;
		}
		
		if(LVUP_TYPE != StatusTable.StatusType.Large)
		{ 
			level = 0;
		}
		else
		{
		}
		
		// Unlike the other stats, no rate field scales this one.
		return GetValue(StatusTable.StatusType.Large, level) * 1.0f;
	}

	public float GetBlow(int level)
	{
		if(level >= 10)
		{
			level = 9;
		}
		
		if(this.LVUP_TYPE != StatusTable.StatusType.Blow)
		{ 
			level = 0;
		}
		else
		{
		}
		
		// A table value of 30 with BlowRate 1 gives 3.
		return GetValue(StatusTable.StatusType.Blow, level) * BlowRate / 10.0f;
	}
	public int GetCreateCostMoney()
	{
		return i_CreateCost;
	}
	public int GetUpdateCostMoney(int level)
	{
		int value=0;
		
		// From level 4 up, an extra 2 × base × level is added. With base 1, level 3 costs 103 and
		// level 5 costs 100 + 5 + 10 = 115.
		if(level>=4){value+=i_UpdateCostBase*2 *level ;}
		
		return (100+level*i_UpdateCostBase + value);
	}
	public int GetupdateCostCristal(int level)
	{
		// Integer division rounds down, and the result is raised to at least 1.
		int value=GetUpdateCostMoney(level)/Niwatower.Cristal2Money;
		if(value<1){value=1;}
		return value;
	}
	
	
	/// <summary>
	/// An event replaces the base lookup from its Level upward. Its value comes from its own
	/// BaseIndex, not from the requested level.
	/// </summary>
	[System.Serializable]
	public class LevelEvent
	{
		public StatusTable.StatusType Type;
		public int Level;
		public StatusTable.BaseIndex BaseIndex;

		/// <summary>
		/// A default event has type Missing, so it never matches a lookup for the five stat types.
		/// </summary>
		public LevelEvent()
		{
			this.Type = StatusTable.StatusType.Missing;
			this.Level = 0;
			this.BaseIndex = StatusTable.BaseIndex.BaseLv1;
		}

		public int Value
		{
			get
			{
				int value = 0;
				
				switch(this.Type)
				{
				case StatusTable.StatusType.Attack:
					value = this.Attack;
					break;
				case StatusTable.StatusType.Life:
					value = this.Life;
					break;
				case StatusTable.StatusType.Speed:
					value = this.Speed; 
					break;
				case StatusTable.StatusType.Range:
					value = this.Range; 
					break;
				case StatusTable.StatusType.Blow:
					value = this.Blow; 
					break;
				}
				
				return value;
			}
		}

		public int Attack
		{
			get
			{
				// Each read queries the shared base table again; nothing is cached.
				return StageManager.Instance.BaseTable.GetAttack(BaseIndex);
			}
		}
		
		public int Life
		{
			get
			{
				return StageManager.Instance.BaseTable.GetLife(BaseIndex);
			}
		}
		
		public int Speed
		{
			get
			{
				return StageManager.Instance.BaseTable.GetSpeed(BaseIndex);
			}
		}
		
		public int Range
		{
			get
			{
				return StageManager.Instance.BaseTable.GetRange(BaseIndex);
			}
		}
		
		public int Blow
		{
			get
			{
				return StageManager.Instance.BaseTable.GetBlow(BaseIndex);
			}
		}
	}
	



}
public class StatusBox{
	public string effectName=string.Empty;		//エフェクト名
	public float getpower;						//エフェクト確率
	public float LargeValue;					//スケール値
	public float nockPower;						//ノック力
	public float effectBig;						//エフェクトの拡大率
	public int BadStatus;						//二次効果データ
	
	public int[] attackElementWeekType;			//クリティカル属性
	public float[] attackElementWeekTypeRate;	//クリティカル属性効果

	
	/// <summary>
	/// The two arrays are stored by reference, so later changes to them show up in this box.
	/// </summary>
	public StatusBox(float powerVal, string effectNameVal,float LargeValueVal, float nockPowerVal , float effectBigVal , int BadStatusVal , int[] attackElementWeekTypeVal,float[] attackElementWeekTypeRateVal){
		getpower = powerVal;
		effectName=effectNameVal;
		LargeValue=LargeValueVal;
		nockPower=nockPowerVal;
		effectBig=effectBigVal;
		BadStatus=BadStatusVal;
		attackElementWeekType=attackElementWeekTypeVal;
		attackElementWeekTypeRate=attackElementWeekTypeRateVal;
	}
}
