/*
 * Popup window that pauses the game while open and resumes it when closed; buttons use the shared
 * AGUI handling.
 */
using UnityEngine;

public class UIPopWindow : AGUI
{
	public enum WindowType
	{
		Text,
		OK,
		YesNo,
	}
	
	public WindowType Type = WindowType.Text;
	
	protected override void Open()
	{
		GameManager.setGameStop(true);
		base.Open();
	}
	
	public override void Close()
	{
		GameManager.setGameStop(false);
		
		base.Close();
	}
	
	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
		
	}
}
