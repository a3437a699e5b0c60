/*
 * A charaBase subclass whose only member is an empty private charaUniqueMove.
 */
using UnityEngine;

public class L_Medic : charaBase {

	private void charaUniqueMove()
	{
	}
}
