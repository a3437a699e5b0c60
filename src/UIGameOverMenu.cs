/*
 * Game-over menu that slides down into place each frame; the pay-retry button removes the menu and
 * the upgrade button returns to stage select.
 */
using UnityEngine;

public class UIGameOverMenu : AGUI {
	public 		int         Y_POINT;

	private const string PayRetryButton = "PayRetryButton";

	protected override void Open()
	{	
		base.Open();
	}
	
	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
		
		if (isPayRetryButton(source))
		{
			Destroy (this.gameObject);
		}
		else if (isUpgradeButton(source))
		{
			GameManager.Instance.BackStageSelect();		
		}
	}
	
	public bool isPayRetryButton(tk2dButton btn)
	{
		return btn.messageName == PayRetryButton;
	}
	
	//アップグレード
	public bool isUpgradeButton(tk2dButton source)
	{
		return source.messageName == "Upgrade";
	}
	
	void Update () {
		// Moves down 45 units per frame and snaps to Y_POINT: from y 100 with Y_POINT 10 it goes
		// to 55, then clamps to 10.
		if (this.transform.localPosition.y > Y_POINT) {
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y - 45.0f, this.transform.localPosition.z);
		}
		
		if (this.transform.localPosition.y < Y_POINT) {
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x, Y_POINT, this.transform.localPosition.z);
		}
	}

}
