/*
 * Shop screen that shows the crystal balance, sells four crystal packs through IABAndroid and
 * gives a once-per-day free bonus. Move refreshes the balance and the free button tint,
 * initializes billing once waitInit runs out, and polls checkShop while stopFlag is set. A
 * purchase button sends a product id and sets stopFlag, which blocks further presses. The block
 * lasts until checkShop reads a non-empty result from IABAndroidEventListener, credits the
 * matching pack and saves. The free bonus stores the day it was claimed in save value slot 0 and
 * compares it with NowTime.
 */
using UnityEngine;

public class UIShop : AGUI
{

	public const string KEY_PUBLIC_ANDROID = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public const string KEY_PUBLIC_ANDROID_ENG = "YOUR_GOOGLE_PLAY_PUBLIC_KEY_ENG";




	public tk2dTextMesh TextMyCristal;
	public tk2dSlicedSprite SpriteFreeButton;
	public tk2dButton ButtonFreeButton;

	const string Swiche1 = "Swiche1";	//0
	const string Swiche2 = "Swiche2";	//1
	const string Swiche3 = "Swiche3";	//2
	const string Swiche4 = "Swiche4";	//3
	const string Swiche5 = "Swiche5";

	//iOSやAndroidの時は購入終了しないと次の購入が出来ないので、ボタンが何回も押されないように制御
	private bool stopFlag = false;

	/// <summary>
	/// Seconds before billing is initialized; purchase buttons only respond once this is below
	/// zero, so a press in the first half second after opening does nothing.
	/// </summary>
	private float waitInit = 0.5f;

	public UIShop()
	{
	}

	protected override void Move()
	{
		TextMyCristal.text = UserData.Cristal.ToString();
		TextMyCristal.Commit();

		if (SpriteFreeButton)
		{
			// Grey only tints the button to show today's bonus is taken; checkFreeCristal still
			// makes the real decision on press.
			if (isFreeEnable() == false)
			{
				SpriteFreeButton.color = Color.grey;
			}
			else
			{
				SpriteFreeButton.color = Color.white;
			}
		}

		if (waitInit > 0.0f)
		{
			waitInit -= Time.deltaTime;
			// Runs once, because waitInit is only decremented while it is still positive.
			if(waitInit <= 0.0f)
			{
				IABAndroid.init(KEY_PUBLIC_ANDROID_ENG);
			}
		}

		if(stopFlag == true)
		{
			checkShop();
		}
	}

	protected override void Open()
	{
		base.Open();
		TextMyCristal.text = UserData.Cristal.ToString();
		TextMyCristal.Commit();

		if(Niwatower.tutoClass.Shop_Tuto == 0)
		{
			UIManager.Instance.CreateUI_Tutowindow("Tuto_Shop");
			Niwatower.tutoClass.Shop_Tuto = 1;
		}
		transform.localPosition = new Vector3(-180.0f, 66.0f, 10.0f);
	}
	protected override void OpenAfter()
	{
		Move();
		base.OpenAfter();
	}

	public override void Close()
	{
		base.Close();
	}

	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);

		// Blocks every button, including close and the free bonus, until checkShop clears the
		// flag.
		if (stopFlag) return;

		if (isCloseButton(source))
		{
			Close();
		}
		else
		if (waitInit < 0)
		{
			string invoiceId = string.Empty;
			if (isSwiche1(source))
			{
				stopFlag = true;
				if (checkOkShoping() == false)	return;
				invoiceId = "100";
				IABAndroid.purchaseProduct(invoiceId);
			}
			else
			if (isSwiche2(source))
			{
				if (checkOkShoping() == false)	return;
				stopFlag = true;
				invoiceId = "101";
				IABAndroid.purchaseProduct(invoiceId);
			}
			else
			if (isSwiche3(source))
			{
				if (checkOkShoping() == false)	return;
				stopFlag = true;
				invoiceId = "102";
				IABAndroid.purchaseProduct(invoiceId);
			}
			else
			if (isSwiche4(source))
			{
				if (checkOkShoping() == false)	return;
				stopFlag = true;
				invoiceId = "104";
				IABAndroid.purchaseProduct(invoiceId);
			}
		}
		// Checked outside the waitInit branch, so the free bonus works even before billing is
		// initialized.
		if (isSwiche5(source))
		{
			checkFreeCristal();
		}
	}

	public bool isSwiche1(tk2dButton btn)
	{
		return btn.messageName == Swiche1;	//０
	}
	public bool isSwiche2(tk2dButton btn)
	{
		return btn.messageName == Swiche2;	//１
	}
	public bool isSwiche3(tk2dButton btn)
	{
		return btn.messageName == Swiche3;	//２
	}
	public bool isSwiche4(tk2dButton btn)
	{
		return btn.messageName == Swiche4;	//３
	}
	public bool isSwiche5(tk2dButton btn)
	{
		return btn.messageName == Swiche5;
	}
	void shoping(string id)
	{
		IABAndroid.purchaseProduct(id);
	}

	bool checkOkShoping()
	{
		return true;
	}

	void checkShop()
	{
		string strInvo = string.Empty;
		// Empty means no result yet; stopFlag stays set and the next Move call polls again.
		strInvo = IABAndroidEventListener.resultStr();
		//無駄に遠回り　記号付でもよかった
		if (strInvo != string.Empty)
		{
			int box = -1;
			if (strInvo == "100")
			{
				box = 0;
			}
			else if (strInvo == "101")
			{
				box = 1;
			}
			else if (strInvo == "102")
			{
				box = 2;
			}
			else if (strInvo == "104")
			{
				box = 4;
			}

			// Any non-empty result ends the wait, including an unknown id that goes to the error
			// dialog below.
			stopFlag = false;
			if (box == 0)
			{
				UserData.AddCristal(50);
			}
			else if (box == 1)
			{
				UserData.AddCristal(170);
			}
			else if (box == 2)
			{
				UserData.AddCristal(700);
			}
			else if (box == 4)
			{
				UserData.AddCristal(1500);
			}
			else
			{
				UIManager.Instance.CreateUIYesNo("通信エラーです",UIYesNo.UI_GOTYPE.OK_ONRY);
				return;
			}
            if (box != -1)
            {
                UserData.Instance.setSaveFlagIdx(2, true);
            }
			UserData.Instance.SaveTo(SaveBase.SaveLocation.SaveData);
			Library.soundPlay("sound_castle_down2");
		}
	}

	/// <summary>
	/// Today as a single number: month 3, day 7 of year Y gives Y*10000 + 307, so a later day
	/// always compares greater.
	/// </summary>
	long NowTime
	{
		get
		{
			return System.DateTime.Now.Year * 10000 + System.DateTime.Now.Month * 100 + System.DateTime.Now.Day;
		}
	}

	bool isFreeEnable()
	{
		string str = UserData.Instance.getSaveValueIdx(0);
		long before = 0;
		// An empty slot 0 means no claim yet; before stays 0 and the bonus is available.
		if (str != string.Empty)
		{
			before = long.Parse(str);
		}

		bool res = false;

		Library.LogNumber("NowTime " + NowTime + "\n biforeTimeLong " + before,2);
		// Strictly greater, so a second claim on the same day is refused.
		if(NowTime > before)
		{
			res = true;
		}

		return res;
	}

	void checkFreeCristal()
	{
		if(isFreeEnable())
		{
			// Today's stamp is recorded before the 10 crystals are credited, and both are saved
			// together.
			UserData.Instance.setSaveValueIdx(0, NowTime.ToString());
			UserData.AddCristal(10);
			UserData.Instance.SaveTo(SaveBase.SaveLocation.SaveData);
			Library.soundPlay("sound_castle_down2");
		}
		else
		{
			UIManager.Instance.CreateUIYesNo(Language.Get("今日はすでにチャージしました"), UIYesNo.UI_GOTYPE.OK_ONRY);
		}
	}

	void OnApplicationQuit()
	{
		IABAndroid.stopBillingService();
	}
}
