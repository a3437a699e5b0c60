/*
 * Returns a special attack only when something near the attack target is a castle, building or
 * trap. It carries power specialPowerValue/100 and a building weakness of 0.35. Otherwise it
 * returns null.
 */
using UnityEngine;

public class L_Bomber : charaVirtual
{
	public override StatusBox getCreateSpecial(charaStatus status)
	{	//建物に投げると爆発して..
	
		charaStatus target = charaStatics.getIdObject_charaStatusCastam(status.get_attack_TargetId());
		bool isEnemy = status.getisEnemy();
		// The side flag passed to the search is the opposite of the caster's own, and the search
		// is centred on the target with radius 100.
		if(isEnemy == true)isEnemy=false;
		else 			isEnemy = true;
		bool isTrap = false;
		charaStatus[] nearObj = charaStatics.nearObjLarge(isEnemy,target.getPoint() , status.get_i_ID(), 100);
			foreach(charaStatus c in nearObj)
			{
				// Stops at the first null, so the result array is read as filled from the front.
				if(c==null)break;
				if(c.get_charaType() == charaStatus.CHARATYPE.Castle||c.get_charaType()==charaStatus.CHARATYPE.Building||c.get_charaType()==charaStatus.CHARATYPE.Trap)
				{
					isTrap = true;
					break;	 
				}
			}
		if(isTrap)
		{
			int[] weakTypes = new int[1];
			weakTypes[0] = charaStatus.ATTR_BUILDING;
			float[] weakRates = new float[1];
			weakRates[0]=0.35f;
			// A specialPowerValue of 200 gives power 2.0; the weakness arrays pair ATTR_BUILDING
			// with 0.35 by index.
			StatusBox box = new StatusBox((float)status.BaseTable.specialPowerValue[status.get_Level()] / 100,string.Empty,2.0f,1.4f,1.5f, 0 , weakTypes , weakRates);
			return box;
		}
		return null;
	}
}
