/*
 * Always returns the same StatusBox, whose index-paired weakness arrays give 0.2 against buildings
 * and 0.5 against bosses.
 */
using UnityEngine;

public class L_Poizon : charaVirtual {


	public override StatusBox getCreateSpecial(charaStatus status)
	{	//毒にさせる
		int[] weakTypes = new int[2];
		weakTypes[0] = charaStatus.ATTR_BUILDING;
		weakTypes[1] = charaStatus.ATTR_BOSS;
		float[] weakRates = new float[2]; //状態異常の強さ！0.2(低い)  0.5(０.２より高い)
		weakRates[0] = 0.2f;
		weakRates[1] = 0.5f;
		StatusBox box = new StatusBox(1.0f, string.Empty,1,1.0f,1.0f, 0 , weakTypes , weakRates);
		return box;
	}
}
