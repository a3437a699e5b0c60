/*
 * Fills the end-of-area result panel. On Open it shows the result tutorial once, reads the stage's
 * drop data, and writes the money, the crystals and the coin, bag and treasure counts before the
 * base opening runs.
 */
using UnityEngine;

public class UIAreaResult : AGUI {
	

	public tk2dTextMesh TextCoinCount;
	public tk2dTextMesh TextBagCount;
	public tk2dTextMesh TextTreasureCount;
	
	public tk2dTextMesh TextMoney;
	public tk2dTextMesh TextCristal;
	
	private DropData mDropData;

	protected override void Open()
	{
		// A Result_Tuto of 0 means the tutorial has not been shown; incrementing it stops it from
		// appearing again.
		if(Niwatower.tutoClass.Result_Tuto == 0)
		{
			UIManager.Instance.CreateUI_Tutowindow("Tuto_Result");
			
			Niwatower.tutoClass.Result_Tuto++;
		}
		mDropData = StageManager.Instance.dropDataBase;
		UpdateCommon();
		UpdateResult();
		base.Open ();
	}

	public override void Close ()
	{
		base.Close ();
	}

	/// <summary>
	/// Buttons are told apart by messageName. The Facebook check is a separate if, so it runs apart
	/// from the chain above.
	/// </summary>
	protected override void OnPushButton (tk2dButton source)
	{
		if(isNextButton(source))
		{
			Close();
		}
		else if(isUpgradeButton(source))
		{
			UIManager.Instance.CreateUIUpgrade();
		}
		else if(isTwitterButton(source))
		{
			Library.tweetForWebPlayer(StageData.getResultPoint(), StageData.getChicken());
		}
		else if( isStageSelButton(source) )
		{
            GameManager.Instance.BackStageSelect();
		}

		if(isFaceBockButton(source))
		{
			Library.facebockForWebPlayer();
		}

		
	}
	
	private void UpdateCommon()
	{
		if(TextMoney)
		{
			TextMoney.text=StageData.Money.ToString();
			TextMoney.Commit();
		}
		if(TextCristal)
		{
			TextCristal.text=UserData.Cristal.ToString();
			TextCristal.Commit();
		}
	}
	
	private void UpdateResult()
	{
		// Drop kinds 0, 1 and 2 give the coin, bag and treasure counts.
		int _coin=StageManager.Instance.dropGetNum(0);
		int _bag=StageManager.Instance.dropGetNum(1);
		int _treasure=StageManager.Instance.dropGetNum(2);
		
		if(TextCoinCount)
		{
			TextCoinCount.text=_coin.ToString();
			TextCoinCount.Commit();
		}
		if(TextBagCount)
		{
			TextBagCount.text=_bag.ToString();
			TextBagCount.Commit();
		}
		
		if(TextTreasureCount)
		{
			TextTreasureCount.text=_treasure.ToString();
			TextTreasureCount.Commit();
		}
	}

	public bool isNextButton(tk2dButton source)
	{
		return source.messageName == "Next";
	}
	public bool isUpgradeButton(tk2dButton source)
	{
		return source.messageName == "Upgrade";
	}
	public bool isStageSelButton(tk2dButton source)
	{
		return source.messageName == "StageSel";
	}
	public int Y_POINT;
	/// <summary>
	/// Slides the panel down 45 units per call and clamps it at Y_POINT. Example: from 100 toward 0
	/// it goes to 55, then 10, then -35, which is clamped to 0.
	/// </summary>
	protected override void Draw()
	{
		if(transform.localPosition.y > Y_POINT)
		{
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y -45,transform.localPosition.z);
		}
		if(transform.localPosition.y < Y_POINT)
		{
			transform.localPosition = new Vector3(transform.localPosition.x,Y_POINT,transform.localPosition.z);
		}
	}

}
