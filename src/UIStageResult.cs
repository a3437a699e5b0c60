/*
 * Shows the stage money from StageData and the crystal count from UserData, filled in once as the
 * screen opens.
 */
using UnityEngine;

public class UIStageResult	: AGUI
{
	public tk2dTextMesh TextMoney;
	public tk2dTextMesh TextCristal;
	
	//--------------------------------------------------
	// UI
	//--------------------------------------------------
	protected override void Open()
	{
		// Texts are set before base.Open so the screen appears with current values.
		UpdateCommon();
		base.Open();
	}

	public override void Close ()
	{
		base.Close ();
	}
	protected override void OnPushButton(tk2dButton	source)
	{
		if (isCloseButton(source))	Close();
		else
		if (isNextButton(source))
		{
		}
		else
		if (isResetButton(source))
		{
		}
	}
	private bool isNextButton(tk2dButton	source)
	{
		return (source.messageName == "Next");
	}
	private bool isResetButton(tk2dButton	source)
	{
		return (source.messageName == "Reset");
	}
	//--------------------------------------------------
	// Update
	//--------------------------------------------------
	private void UpdateCommon()
	{
		// Each text mesh is optional and is skipped when unassigned.
		if (TextMoney)
		{
			TextMoney.text = StageData.Money.ToString();
			TextMoney.Commit();
		}
		if (TextCristal)
		{
			TextCristal.text = UserData.Cristal.ToString();
			TextCristal.Commit();
		}
	}
}
