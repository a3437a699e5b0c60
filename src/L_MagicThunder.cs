/*
 * Rolls repeatedly for extra shots. Each success fires one and lowers the chance by 25, and the
 * first failure stops it, so 60 allows at most three rolls (60, 35, 10).
 */
using UnityEngine;

public class L_MagicThunder : charaVirtual
{	//確率で遠距離に追加弾
	public override void attackExAction(charaBase charabase, charaStatus status)
	{	//弾生成はプレハブにやらせよう..効果発揮の確率
		int specialValue = status.BaseTable.specialPowerValue[status.get_Level()];
		//効果発揮判定
		while(specialValue >= 1)
		{
			if(Random.Range(0,100) <= specialValue)
			{
				charaStatics.Static_createShot(charabase, status, gameObject, true);
				specialValue -= 25;
			}
			else
			{
				break;
			}
		}
		//効果発揮判定終了

	}
}
