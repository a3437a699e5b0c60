/*
 * If Random.Range(0,100) ≤ specialPowerValue + 5 (16% for value 10), calls SetAttackWaitMax on its
 * own status; always returns null.
 */
using UnityEngine;

public class M_Samurai : charaVirtual
{
	public override StatusBox getCreateSpecial(charaStatus status)
	{	//攻撃すると一定確率でスタン 
		StatusBox returnData = null;
		int efect = status.BaseTable.specialPowerValue[status.get_Level()]+5;
		if(Random.Range(0,100) <= efect)
		{
			status.SetAttackWaitMax();
			return returnData;
		}
		return returnData;
	}
}
