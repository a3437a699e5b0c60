/*
 * Pause menu: opening stops the game and syncs the BGM and SE switches to the saved settings, and
 * closing resumes it. Its buttons return to stage select, ask for confirmation before a retry,
 * flip the sound settings, or resume and save.
 */
using UnityEngine;

public class UIMenu : AGUI
{
	private const string PayEndButton = "End";
	private const string PayRetryButton = "Retry";
	private const string PayBGMButton = "BGM";
	private const string PaySEButton = "SE";
	private const string PayCloseButton = "CloseButton";
	
	public GameObject BGM_Buttom;
	public GameObject SE_Buttom;

	protected override void Open()
	{
		base.Open();
		GameManager.setGameStop(true);
		swicheBGMUpdate();
		swicheSEUpdate();
	}
	
	public override void Close()
	{
		GameManager.setGameStop(false);
		base.Close();
	}
	
	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
			
		if (isPayEndButton(source))
		{
			GameManager.Instance.BackStageSelect();
		}
		else
		if (isPayRetryButton(source))
		{
			// Retry is not immediate: a yes/no dialog with the localized GIVEUP text decides it.
			UIManager.Instance.CreateUIYesNo(Language.Get("GIVEUP"), UIYesNo.UI_GOTYPE.GO_STAGE_RETRY);
		}
		else
		if (isPayBGMButton(source))
		{
			swicheChangeBGM();
		}
		else
		if (isPaySEButton(source))
		{
			swicheChangeSE();
		}
		else
		if (isPayCloseButton(source))
		{
			// Resumes play and writes UserData to the SaveData location; this branch does not call
			// Close.
			GameManager.setGameStop(false);

			UserData.Instance.SaveTo(SaveBase.SaveLocation.SaveData);
		}
	}

	private bool isPayEndButton(tk2dButton btn)
	{
		return btn.messageName == PayEndButton;
	}
	
	private bool isPayRetryButton(tk2dButton btn)
	{
		return btn.messageName == PayRetryButton;
	}
	
	private bool isPayBGMButton(tk2dButton btn)
	{
		return btn.messageName == PayBGMButton;
	}
	
	private bool isPaySEButton(tk2dButton btn)
	{
		return btn.messageName == PaySEButton;
	}
	
	private bool isPayCloseButton(tk2dButton btn)
	{
		return btn.messageName == PayCloseButton;
	}
	
	void swicheChangeBGM()
	{

		tk2dSprite u_Sprite = (tk2dSprite)BGM_Buttom.GetComponent(typeof(tk2dSprite));
		
		// Flips the stored setting, then redraws the switch from the stored value so the sprite
		// matches UserData.
		if (UserData.Instance.get_setting_bgm())
		{
			UserData.Instance.set_setting_bgm(false);
		}
		else
		{
			UserData.Instance.set_setting_bgm(true);
		}
		
		
		
		swicheBGMUpdate();
	}
	
	void swicheBGMUpdate()
	{
		tk2dSprite u_Sprite = (tk2dSprite)BGM_Buttom.GetComponent(typeof(tk2dSprite));
		
		if (UserData.Instance.get_setting_bgm())
		{
			// The switch shows CommonSlide_On when the setting is on and CommonSlide_Off
			// otherwise; swicheSEUpdate does the same for SE.
			u_Sprite.spriteId = u_Sprite.GetSpriteIdByName("CommonSlide_On");
		}
		else
		{			
			u_Sprite.spriteId = u_Sprite.GetSpriteIdByName("CommonSlide_Off");
		}
	}
	
	
	void swicheChangeSE()
	{
		if (UserData.Instance.get_setting_se())
		{
			UserData.Instance.set_setting_se(false);
		}
		else
		{
			UserData.Instance.set_setting_se(true);
		}
		swicheSEUpdate();
	}
	
	void swicheSEUpdate()
	{
		tk2dSprite u_Sprite = (tk2dSprite)SE_Buttom.GetComponent(typeof(tk2dSprite));
		
		if (UserData.Instance.get_setting_se())
		{			
			u_Sprite.spriteId = u_Sprite.GetSpriteIdByName("CommonSlide_On");
		}
		else
		{			
			u_Sprite.spriteId = u_Sprite.GetSpriteIdByName("CommonSlide_Off");
		}
	}
}
