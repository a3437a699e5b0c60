/*
 * Shows the stage's money with its per-turn income and the user's crystals, rewriting each text
 * only when its value changes. Button presses go by SendMessage to the method named by the button,
 * such as PushTime, which toggles the pause.
 */
using UnityEngine;

public class UIBasic : AGUI {
	protected override void Open()
	{
		Destroy(gameObject);
	}
	
	public override void Close ()
	{
	}
	
	public tk2dTextMesh TextMoney;
	public tk2dTextMesh TextCristal;
	
	private int mOldMoney;
	private int mOldCristal;
	
	protected override void Draw()
	{
		int _moneyTemp = StageData.getMoney();
		if(TextMoney && mOldMoney != _moneyTemp)
		{
			TextMoney.text = _moneyTemp + "G(+" + StageManager.Instance.Setting.GetManpowerOneTurn() + ")";
			TextMoney.Commit();
			mOldMoney = _moneyTemp;
		}
		int _cristalTemp = UserData.Cristal;
		if(TextCristal && mOldCristal != _cristalTemp)
		{
			TextCristal.text = UserData.Cristal.ToString();
			TextCristal.Commit();
			mOldCristal = _cristalTemp;
		}
	}
	
	protected override void OnPushButton (tk2dButton source)
	{
		SendMessage(source.messageName);
	}
	public void PushTime()
	{
		GameManager.changeGameStop();
	}
}
