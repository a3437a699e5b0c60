using UnityEngine;

public class U_Hime :charaVirtual{

	public override void charaCheckerAlways(charaStatus status)
	{	//周りの倒れた味方を回復

		Vector3 pos = gameObject.transform.localPosition;   //自分の位置
		bool isEnemy = status.getisEnemy();//自分が敵か味方かそれだけ
		int level = status.get_Level();	//自分のレベル
		float wide  = 120 + level * 10;
		charaStatus[] nearObj = charaStatics.nearObjLarge(isEnemy,pos , status.get_i_ID(),wide,false,false,true);//重い

		foreach(charaStatus c in nearObj)
		{
			// Stops reviving once its own life is gone, since every revival drains it.
			if(status.getLife() <= 0)break;
			if(c==null)break;
			if(c.getLife() <= 0)
			{
				//ここから回復処理
				c.setLife(c.getLifeMAX());
				charaStatics.createEffect("kaihukuEf",c.getPoint());
				// Each revival costs the healer about the ally's creation cost in life.
				status.Damage(c.BaseTable.i_CreateCost,0,0);
			}
		}
	}
}
