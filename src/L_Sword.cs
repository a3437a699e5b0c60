/*
 * Boosts attack by counting units named "L_Sword" within 120. The first five add 10 each, the next
 * five 5 each, and later ones 3 each. The sum is capped at specialPowerValue and applied as (bonus
 * + 100)/100.
 */
using UnityEngine;

public class L_Sword : charaVirtual
{	//最初は10％UPで徐々に少なくなる(全体の計算)

	
	public override void charaPowerUp(charaStatus status)
	{
		Vector3 pos = gameObject.transform.localPosition;   //自分の位置
		bool isEnemy = status.getisEnemy();//自分が敵か味方かそれだけ
		int level = status.get_Level();	//自分のレベル
		
		float wide = 120;
		float baseVal = status.BaseTable.specialPowerValue[level];
		
		charaStatus[] nearObj = charaStatics.nearObjLarge(isEnemy ,pos ,status.get_i_ID(),wide);
		
		float ReData = 0;
		int IDPoint = 0;

		foreach(charaStatus c in nearObj)
		{
			if(c==null)break;
			string cname = c.get_charaName();
			if(cname.CompareTo("L_Sword") == 0)
			{
				if(IDPoint >= 10)//10以上の場合は３％づつＵＰ
				{
					ReData +=3;
				}else
				if(IDPoint >= 5)//５以上の場合は５％づつＵＰ
				{
					ReData +=5;
				}else
				{//それ以外は１０％づつＵＰ
					ReData +=10;
				}
				IDPoint++;//IDカウント
			}
		}
			
		if(IDPoint >=1)
		{
			float bonus = ReData;

			// Seven swords give 50 + 10 = 60; with a cap of 40 that becomes a rate of 1.4.
			if(bonus >= baseVal)//基本値より値が大きくならない
			{
				bonus = baseVal;
			}
			status.set_f_attack_Change_Rate((bonus + 100) / 100);
		}
		else//自分以外いない
		{
			status.set_f_attack_Change_Rate(1);
		}
	}

}
