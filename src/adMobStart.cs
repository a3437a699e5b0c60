/*
 * Shows a banner ad during game play while game time runs or the menu is open, and hides it
 * otherwise, including while shop, upgrade or character screens are open. The open flag makes
 * ShowAds and HideAds fire once per change rather than every frame.
 */
using UnityEngine;

public class adMobStart : MonoBehaviour
{
	private bool open = false;
	public GameManager.GameFlow now_Flow;
	
	private const string IPHONE_KEY = "YOUR_IPHONE_AD_UNIT_ID";
	private const string ANDROID_KEY = "YOUR_ANDROID_AD_UNIT_ID";
	
	void Start()
	{
		// The banner is set up with the Android key and hidden at once, so it appears only when
		// Update shows it.
		AdvertisementHandler.Instantiate( 
				ANDROID_KEY,
				AdvertisementHandler.AdvSize.BANNER,
				AdvertisementHandler.AdvOrientation.HORIZONTAL,
				AdvertisementHandler.Position.TOP,
				AdvertisementHandler.Position.CENTER_HORIZONTAL, 
				false, 
				AdvertisementHandler.AnimationInType.SLIDE_IN_LEFT, 
				AdvertisementHandler.AnimationOutType.FADE_OUT,
				AdvertisementHandler.LevelOfDebug.LOW);
		AdvertisementHandler.EnableAds();
		closeAdmob();
	}
	
	// Update is called once per frame
	void Update()
	{
		// ガチャ時
		if (UIManager.Instance.isOpen(typeof(UIShop)) ||
			UIManager.Instance.isOpen(typeof(UIUpgrade)) ||
			UIManager.Instance.isOpen(typeof(UICharacter)) ||
			UIManager.Instance.isOpen(typeof(UICharacterSelect)) ||
			UIManager.Instance.isOpen(typeof(UICharacterSelect2)))
		{
		}
		else
		{
			// ゲームプレイ
			if(GameManager.Instance.GetFlow() == GameManager.GameFlow.GamePlay)
			{
				// ゲームタイム中、メニューボタン
				if(GameManager.isGameTime() || UIManager.Instance.isOpen(typeof(UIMenu)))
				{
					if(!open)
					{
						// When save flag 2 is set, no ad is shown, but open is still set, so the
						// check is not repeated.
						if(UserData.Instance.getSaveFlagIdx(2))
						{
						}
						else
						{
							AdvertisementHandler.ShowAds();
						}
						open = true;
					}
					return;
				}
			}
		}
		if(open)
		{
			closeAdmob();
			open = false;
		}
	}
	
	private void closeAdmob()
	{
		AdvertisementHandler.HideAds();
	}
}
