/*
 * Settings window using only the shared AGUI open, close and button behavior.
 */
using UnityEngine;

public class UISetting : AGUI
{

	protected override void Open()
	{
		base.Open();
	}

	public override void Close()
	{
		base.Close();
	}

	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
	}
}
