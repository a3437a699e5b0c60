/*
 * A test panel whose button handler only passes presses to the base AGUI handling.
 */
using UnityEngine;

public class AGUITest : AGUI
{
	protected override void OnPushButton (tk2dButton source)
	{
		base.OnPushButton (source);
	}
}
