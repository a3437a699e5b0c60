/*
 * Always returns a StatusBox. Its BadStatus is cleared to 0 unless a roll below specialPowerValue
 * + 5 succeeds; 20 gives 25 of 100 values.
 */
using UnityEngine;

public class L_MagicTime : charaVirtual 
{	//確率で異常ステータス
	public override StatusBox getCreateSpecial(charaStatus status)
	{	//確率で異常ステータス

		int[] se = new int[1];//音
		se[0] = 0;
		float[] vl = new float[1];//音量
		vl[0] = 1.0f;

		StatusBox box = new StatusBox(1.0f, string.Empty,1,1.0f,1.0f, 4 ,se,vl);
		if((status.BaseTable.specialPowerValue[status.get_Level()] + 5 > Random.Range(0,100)))
		{
			return box;
		}
		box.BadStatus = 0;
		return box;
	}
}
