using UnityEngine;

public class L_Hummer : charaVirtual
{	//ステータスによって倍率が変わる
	public override float getAttackWeak(charaStatus o_Status, int charaStatusVal)
	{	//停止攻撃で倍率用

		// Bit 16 uses the table power and bit 256 doubles, and the two stack.
		int Attack = charaStatusVal & 16;
		int Attack2 = charaStatusVal & 256;
		
		float rate = 1.0f;
		//倍率判定
		if( Attack >= 1)
		{
			rate *= (float)o_Status.BaseTable.specialPowerValue[o_Status.get_Level()] / 100 ;
		}
		if( Attack2 >= 1)
		{
			rate *= 2.0f ;
		}
		//効果終了
		
		return rate;
	}

	public override float DeffenseWeek (charaStatus status,int type)
	{	//停止が防御力がある

		int Attack = type & 16;

		if(Attack >= 1)
		{
			// The base is 60 instead of 50, so a level-14 nature always cancels the hit.
			if( 60+ status.get_LevelNature()* 3 >= Random.Range(0,100) )
			{
				return 0;
			}
		}
		return 1;
	}
}
