/*
 * Plays one fade on a child Fade component when opened and closes itself once that fade reports
 * its animation ended; the fade type must be set before Open reads it.
 */
using UnityEngine;

public class UIFade : AGUI
{

	public Fade mFade;
	public Fade.FadeType PlayFadeType;


	protected override void Open()
	{
		mFade = GetComponentInChildren<Fade>();

		if (mFade)
		{
			mFade.PlayFade(PlayFadeType);
		}

		base.Open();
	}

	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
	}

	protected override void Draw()
	{
		//フェード終了後、封印する
		if (mFade && isCloseReq())
		{
			Close();	
		}

		base.Draw();
	}

	public void SetPlayType(Fade.FadeType type)
	{
		PlayFadeType = type;
	}

	public bool isCloseReq()
	{
		return mFade.isEndAnimation();
	}
}
