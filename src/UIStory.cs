/*
 * Plays a row of story panels that slide left one at a time on touch, then fades out the last
 * panel and closes. The move and end flags gate Draw: while move is set the panels scroll, and end
 * starts the fade.
 */
using UnityEngine;

public class UIStory	: AGUI
{
	const string PayNextButton = "Next";
	
	public GameObject[] StoryObj;
	int now_Len;
	
	bool end;
	bool move;
	
	public UIStory()
	{
	}
	protected override void Open()
	{
		// The first panel slides in without a touch.
		move = true;
		base.Open();
		Library.BgmPlay("bgm_Void");
	}
	protected override void OnPushButton(tk2dButton source)
	{
		base.OnPushButton(source);
	}
	private bool isPayNextButton(tk2dButton btn)
	{
		return btn.messageName == PayNextButton;
	}
	
	void TouchNext()
	{
		// Touches during a slide or the fade are ignored.
		if(move||end)return;
		
		// A touch after the last panel has arrived starts the fade; with 3 panels, now_Len is 3 at
		// that point.
		if(now_Len==StoryObj.Length) {end=true;return;}
		if(now_Len<StoryObj.Length)
		{
			move = true;
		}
		
		
	}
	protected override void Draw()
	{
		if(Library.getToush()){TouchNext();}

		if(move){ moveStory() ;return;}
		if(end) erase();

	}
	
	void moveStory()
	{
		
		for (int i = 0; i < StoryObj.Length; i++){
			StoryObj[i].transform.localPosition = new Vector3(
		                                                  StoryObj[i].transform.localPosition.x -(Time.deltaTime*650f),
		                                                  StoryObj[i].transform.localPosition.y,
		                                                  StoryObj[i].transform.localPosition.z
		                                                  );
		}
		
		if(StoryObj[now_Len].transform.localPosition.x<=0) 
		{
			
			for (int j = 0; j < StoryObj.Length; j++){
				// Snaps the panels so the one that arrived sits at 0 and the next at 800; the
				// increment below makes that next one the new target.
				StoryObj[j].transform.localPosition = new Vector3(
		                                                  	0+800*(j-now_Len),
		                                   		               StoryObj[j].transform.localPosition.y,
		                                          		        StoryObj[j].transform.localPosition.z
		                                                 	 	 );
			}
				now_Len += 1;
				move = false;
		}
	}
	
	void erase()
	{
		tk2dSprite sprite = StoryObj[now_Len-1].GetComponent<tk2dSprite>();
		
		// Alpha drops by 1 per second, so the fade takes about a second from full opacity.
		sprite.color = new Color(1,1,1,sprite.color.a-(Time.deltaTime));
		if (sprite.color.a <= 0){
			Close();
		}
	}
}
