/*
 * Multiplies attack by specialPowerValue% against long-range and magic-range targets, and can
 * nullify damage from them.
 */
using UnityEngine;

public class L_Dagger : charaVirtual
{	//ステータスによって倍率が変わる
	
	public override float getAttackWeak(charaStatus o_Status, int charaStatusVal)
	{
		int longRange = charaStatusVal & charaStatus.ATTR_LONG_RENG;
		int magicRange = charaStatusVal & charaStatus.ATTR_MAGIC_RENG;
		
		float rate = 1.0f;
		//倍率判定
		if( longRange >= 1)
		{
			rate *= (float)o_Status.BaseTable.specialPowerValue[o_Status.get_Level()] / 100 ;
		}
		if( magicRange >= 1)
		{
			// Both flags stack: 150 applied twice gives 2.25.
			rate *= (float)o_Status.BaseTable.specialPowerValue[o_Status.get_Level()] / 100 ;
		}
		//効果終了
		
		return rate;
	}
	public override float DeffenseWeek (charaStatus status,int type)
	{	//物理で防御力がある

		int longRange = type & charaStatus.ATTR_LONG_RENG;
		int magicRange = type & charaStatus.ATTR_MAGIC_RENG;
		if(longRange >= 1 || magicRange >= 1)
		{
			// Uses get_LevelNature, not get_Level, for a chance of 51 + 3·LevelNature in 100.
			if( 50+ status.get_LevelNature()* 3 >= Random.Range(0,100) )
			{
			return 0;
			}
		}
		return 1;
	}



}
