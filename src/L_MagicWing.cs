/*
 * A charaBase subclass whose only member is an empty private charaUniqueMove.
 */
using UnityEngine;

public class L_MagicWing : charaBase {

	private void charaUniqueMove()
	{
	}
}
