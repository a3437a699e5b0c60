/*
 * Buffs every Chara-type unit within 90 + 5·specialPowerValue; -1 is passed instead of the
 * caller's own id. It starts each unit's add-timer at 2.5 s only if that timer has run out. It
 * raises their attack add by value/100, or by value/300 once it is already above 1. From level 3
 * it lowers their defence add the same way, and from level 7 it raises their speed add.
 */
using UnityEngine;

public class M_General :charaVirtual
{
	public override void charaPowerUp(charaStatus status)
	{	//自軍に+５％ともだち　
		Vector3 pos = gameObject.transform.localPosition;   //自分の位置
		bool isEnemy = status.getisEnemy();//自分が敵か味方かそれだけ
		int level = status.get_Level();	//自分のレベル

		float wide =  90 + status.BaseTable.specialPowerValue[level] * 5;
		float st	 = status.BaseTable.specialPowerValue[level];
		float de	 = status.BaseTable.specialPowerValue[level];
		// Integer division: a value of 20 gives 6.
		float sp	 = status.BaseTable.specialPowerValue[level] / 3;
		charaStatus[] nearObj = charaStatics.nearObjLarge(isEnemy, pos, -1,wide);//大きい判定用 
		
		foreach(charaStatus c in nearObj)
		{
			if(c==null)break;
			if( c.charaType == charaStatus.CHARATYPE.Chara)
			{
				//時間を延長する
				if(c.get_f_Status_Change_AddTimer() <=0)
				{
					c.set_f_Status_Change_AddTimer(2.5f);
				}
				//攻撃力
				if(c.get_f_attack_Change_Rate_Add() > 1.0f)
				{
					// With value 15, a first general takes 1.0 to 1.15 and a second adds only
					// 0.05, giving 1.20.
					c.set_f_attack_Change_Add( c.get_f_attack_Change_Rate_Add() + st/300.0f);
				}
				else
				{
					c.set_f_attack_Change_Add( c.get_f_attack_Change_Rate_Add() + st/100.0f);
				}
				//効果処理
				if(level >= 3)//LV3
				{
					//防御力の増減による計算
					if(c.get_f_deffence_Change_Add() < 1.0f)
					{
						c.set_f_deffence_Change_Add( c.get_f_deffence_Change_Add() - de/300.0f);
					}
					else
					{
						c.set_f_deffence_Change_Add( c.get_f_deffence_Change_Add() - de/100.0f);
					}
				}
				if(level >= 7)//LV7
				{
					//素早さによる計算
					if(c.get_f_speed_Change_Add() > 1.0f)
					{
						c.set_f_speed_Change_Add( c.get_f_speed_Change_Add() + sp/300);
					}
					else
					{
						c.set_f_speed_Change_Add( c.get_f_speed_Change_Add() + sp/100);
					}
				}
			}
		}
	}

}
