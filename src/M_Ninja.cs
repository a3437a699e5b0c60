/*
 * With chance 10 + 5·level percent, returns a StatusBox whose prefab name depends on s_name; other
 * names get an empty name. Otherwise it returns null. DeffenseWeek always returns 1.
 */
using UnityEngine;

public class M_Ninja : charaVirtual
{
	public override StatusBox getCreateSpecial(charaStatus status)
	{	//毒を攻撃で設定
		float per = 10 + status.get_Level() * 5;
		float rndper = Random.Range (0.0f, 100.0f);
		if(per > rndper)
		{
			StatusBox box = null;
			string PrefabName = string.Empty;
			if(status.s_name == "M_Ninja")
			{
				PrefabName = "syuriken_Poizon";
			}
			else if(status.s_name == "Skl/Skl_PoisonDagger")
			{
				PrefabName = "Dagger_Poison";
			}
			box = new StatusBox(1.0f,PrefabName,1,1.0f,1.0f,2,null,null);
			return box;
		}
		return null;
	}
	public override float DeffenseWeek (charaStatus status,int type )
	{
	return 1;
	}
}
