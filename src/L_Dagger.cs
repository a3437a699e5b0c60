using UnityEngine;

/// <summary>
/// Same pattern as L_Axe but uses status bits 1 and 512.
/// </summary>
public class L_Dagger : charaVirtual
{	//ステータスによって倍率が変わる
	
	public override float getAttackWeak(charaStatus o_Status, int charaStatusVal)
	{
		int Beat = charaStatusVal & 1;
		int Beat2 = charaStatusVal & 512;
		
		float rate = 1.0f;
		//倍率判定
		if( Beat >= 1)
		{
			rate *= (float)o_Status.BaseTable.specialPowerValue[o_Status.get_Level()] / 100 ;
		}
		// These are two separate ifs, so when both bits are set the multiplier is applied twice,
		// e.g. 150 becomes 2.25.
		if( Beat2 >= 1)
		{
			rate *= (float)o_Status.BaseTable.specialPowerValue[o_Status.get_Level()] / 100 ;
		}
		//効果終了
		
		return rate;
	}
	public override float DeffenseWeek (charaStatus status,int type)
	{	//物理で防御力がある

		int Beat = type & 1;
		int Beat2 = type & 512;
		if(Beat >= 1 || Beat2 >= 1)
		{
			// Uses the nature level here, not get_Level.
			if( 50+ status.get_LevelNature()* 3 >= Random.Range(0,100) )
			{
			return 0;
			}
		}
		return 1;
	}



}
