/*
 * Sets attack rate to 0.75 + 0.25·life/lifeMax: full life gives 1.0, half life 0.875.
 */
using UnityEngine;

public class Wolf_Boss : charaVirtual
{
	public override void charaPowerUp(charaStatus status)
	{	//体力が減ると攻撃力が下がる
		float lifeMaxRatio = (float)status.getLifeMAX() /(float)status.getLife();
		status.set_f_attack_Change_Rate(0.75f + 0.25f / lifeMaxRatio );
	}
}
