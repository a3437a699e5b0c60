/*
 * On each call, returns a fixed StatusBox with chance 30 + 5·level percent (level 2 gives 40%),
 * otherwise null.
 */
using UnityEngine;

public class L_MagicIce : charaVirtual {

	public override StatusBox getCreateSpecial(charaStatus status)
	{	//一定確率でスタン
		float per = 25 + status.get_Level() * 5 + 5;
		float rndper = Random.Range (0.0f, 100.0f);
		if(per > rndper)
		{
			StatusBox box = new StatusBox(1.0f,string.Empty,1,1.0f,1.5f,1,null,null);
			return box;
		}
		return null;
	}
}
