/*
 * Improves defence by the number of non-null units found within 60 + 2·specialPowerValue, whatever
 * their type. The bonus is count × specialPowerValue, capped at 100 + 10·specialPowerValue, and
 * applied as the factor 100/(100 + bonus).
 */
using UnityEngine;

public class M_Brimos : charaVirtual
{

	public override void charaPowerUp(charaStatus status)
	{	//周りの数に応じて防御力UP
		Vector3 pos = gameObject.transform.localPosition;   //自分の位置
		bool isEnemy = status.getisEnemy();//自分が敵か味方かそれだけ
		int level = status.get_Level();	//自分のレベル
		
		float wide =  60 + status.BaseTable.specialPowerValue[level] * 2;
		float maxval = 100 + status.BaseTable.specialPowerValue[level] * 10;
		float baseVal	= status.BaseTable.specialPowerValue[level];
		charaStatus[] nearObj = charaStatics.nearObjLarge(isEnemy,pos,status.get_i_ID(),wide);//大きい判定用 
		
		int nearCount = 0;
		foreach(charaStatus c in nearObj)
		{
			if(c==null)break;
			//効果処理
			nearCount ++;
		}

		if(nearCount >=1)
		{
			float bonus = nearCount * baseVal;
			if( bonus >= maxval)//維持できる値より大きくならない
			{
				bonus = maxval;
			}
			// With value 10 and four nearby units, the bonus is 40 and the factor 100/140 ≈ 0.71.
			status.set_f_deffence_Change(100.0f / (100 + bonus));
		}
		else//自分以外いない
		{
			status.set_f_deffence_Change(1.0f);
		}
	}
}
