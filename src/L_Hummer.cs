/*
 * Multiplies attack by specialPowerValue% against buildings and doubles it against shields; both
 * apply together, so 150 becomes 3.0. Damage from buildings can be nullified with a chance of 61 +
 * 3·LevelNature in 100.
 */
using UnityEngine;

public class L_Hummer : charaVirtual
{	//ステータスによって倍率が変わる
	public override float getAttackWeak(charaStatus o_Status, int charaStatusVal)
	{	//停止攻撃で倍率用

		int building = charaStatusVal & charaStatus.ATTR_BUILDING;
		int shield = charaStatusVal & charaStatus.ATTR_SHIELD;
		
		float rate = 1.0f;
		//倍率判定
		if( building >= 1)
		{
			rate *= (float)o_Status.BaseTable.specialPowerValue[o_Status.get_Level()] / 100 ;
		}
		if( shield >= 1)
		{
			rate *= 2.0f ;
		}
		//効果終了
		
		return rate;
	}

	public override float DeffenseWeek (charaStatus status,int type)
	{	//停止が防御力がある

		int building = type & charaStatus.ATTR_BUILDING;

		if(building >= 1)
		{
			if( 60+ status.get_LevelNature()* 3 >= Random.Range(0,100) )
			{
				return 0;
			}
		}
		return 1;
	}
}
