/*
 * Cuts attack to 0.3 when the flags share any bit with mask 5, otherwise leaves it at 1.
 */
using UnityEngine;

public class L_Gun : charaVirtual
{	//遠距離が弱い
	public override float getAttackWeak(charaStatus o_Status, int charaStatusVal)
	{	//遠距離に通常攻撃用
		int Shot = charaStatusVal & 5;
		//倍率判定
		float rate = 1.0f;
		if( Shot >= 1)
		{
			rate=0.3f;
		}
		//効果終了
		return rate;
	}
}
