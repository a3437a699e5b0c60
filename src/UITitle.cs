/*
 * Adds nothing to AGUI; opening and button presses go straight to the base class.
 */
using UnityEngine;

public class UITitle	: AGUI
{
	public UITitle()
	{
	}
	protected override void Open()
	{
		base.Open();
	}
	protected override void OnPushButton(tk2dButton	source)
	{
		base.OnPushButton(source);
	}
}
