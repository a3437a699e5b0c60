/*
 * Each charaPowerUp looks within 135 for a castle or trap and either applies a boost or resets
 * attack wait, attack and defence to neutral. It stores the result in NowBuilding, and
 * getCreateSpecial reads that flag. So the stun roll follows whatever the most recent charaPowerUp
 * found.
 */
using UnityEngine;

public class L_Bow : charaVirtual
{
	private bool NowBuilding;
	public override void charaPowerUp(charaStatus status)
	{	//味方の建物が近いとダメージUP
		//障壁に攻撃するとスタンする

		Vector3 pos = gameObject.transform.localPosition;
		bool isEnemy = status.getisEnemy();
		charaStatus[] nearObj = charaStatics.nearObjLarge(isEnemy, pos, status.get_i_ID(),135);

		bool isBuilding = false;//効果がついている間trueになる..
		NowBuilding=false;//戦闘判定用　表示用
			foreach(charaStatus c in nearObj)
			{
				if(c==null)break;
				if(c.get_charaType() == charaStatus.CHARATYPE.Castle||c.get_charaType()==charaStatus.CHARATYPE.Trap)
				{
					isBuilding = true;
					NowBuilding=true; //現在判定用に影響されているか
					break;	 
				}
			}
		//効果発動中、攻撃間隔・ダメージ・防御力! 味方建物が近くにある
		if(isBuilding)
		{
			//状態ステータス　
			status.set_f_attack_wait_Max_Change( -2);
			// Level 2 gives Up 185: attack ×1.85 and defence factor 100/185 ≈ 0.54.
			float Up = 165 + status.get_Level()*10;//掛け算用
			status.set_f_attack_Change_Rate(Up/100.0f);
			status.set_f_deffence_Change(100.0f/Up);
		}
		else
		{
			status.set_f_attack_wait_Max_Change(0);
			status.set_f_attack_Change_Rate(1.0f);
			status.set_f_deffence_Change(1.0f);
		}
	}
	public override StatusBox getCreateSpecial(charaStatus status)
	{	//攻撃するとスタン..
		StatusBox returnData = null;
		// The roll passes when it is at most 50 + 2·level out of 0 to 99, so level 0 succeeds 51%
		// of the time. The only effect is SetAttackWaitMax, since null is returned either way.
		if(NowBuilding && Random.Range(0,100) <=50 + status.get_Level() * 2)
		{
			status.SetAttackWaitMax();
			return returnData;
		}
		return returnData;
	}
	
}
