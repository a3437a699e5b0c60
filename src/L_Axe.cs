/*
 * Raises this unit's attack against strong or boss targets, and gives it a chance to take no
 * damage from them.
 */
using UnityEngine;

public class L_Axe : charaVirtual
{
	public override float getAttackWeak(charaStatus o_Status, int charaStatusVal)
	{	//ステータスによって倍率が変わる
		int boss = charaStatusVal & charaStatus.ATTR_BOSS;
		int strong = charaStatusVal & charaStatus.ATTR_STRONG;

		float rate = 1.0f;
		//倍率判定
		if( strong >= 1)
		{
			// Strong is tested before boss, so a target with both flags still gets the multiplier
			// only once; a value of 150 gives ×1.5.
			rate *= (float)o_Status.BaseTable.specialPowerValue[o_Status.get_Level()] / 100 ;
		}
		else if( boss >= 1)
		{
			rate *= (float)o_Status.BaseTable.specialPowerValue[o_Status.get_Level()] / 100 ;
		}
		//効果終了

		return rate;
	}

	public override float DeffenseWeek (charaStatus status,int type)
	{	//暗くされると（ダメージが0になる）
		int boss = type & charaStatus.ATTR_BOSS;
		int strong = type & charaStatus.ATTR_STRONG;
		if( boss >= 1 || strong >= 1)
		{
			// Random.Range(0,100) yields 0 to 99, so level 5 (65) blocks on 66 of 100 rolls.
			if( 50+ status.get_Level()* 3 >= Random.Range(0,100) )
			{
			return 0;
			}
		}
		return 1;
	}
}
