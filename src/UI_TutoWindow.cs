/*
 * Runs a tutorial popup as a state machine driven by Update and advanced by the step field. Start
 * loads a prefab from Resources by TextuerName, parents it here and wires both its button and the
 * QIcon button to click. The window slides in, then waits while the icon bobs. An ok press grows
 * the loaded panel and sets GameManager.TutoStop. A later ok press or touch clears it and fades
 * the panel until this object is destroyed.
 */
using UnityEngine;

public class UI_TutoWindow : AGUI {
	
	/// <summary>
	/// Values of step in the order they are reached; WAIT can also jump straight to ERASE on
	/// timeout.
	/// </summary>
	const int FIRST=0;
	const int FIRST_MOVE=1;
	const int WAIT=2;
	const int BIG=3;
	const int BIG_END=4;
	const int ERASE=5;
	public GameObject QIcon;
	public GameObject hime;
	public GameObject moji;

	int step;
	/// <summary>
	/// Seconds WAIT lingers for an ok press before fading out without ever setting TutoStop.
	/// </summary>
	float firstWaitTimer = 30.5f;
	const float MAX_MOVE_TIME = 1.0f;
	
	public string TextuerName = string.Empty;
	
	tk2dSprite sprite;
	tk2dSprite Qsprite;
	tk2dButton Button;
	tk2dButton Button2;

	/// <summary>
	/// Time spent in the current bob direction; at MAX_MOVE_TIME it resets and MoveFlag flips, so
	/// the icon drifts 8 units each way per second.
	/// </summary>
	float MoveTimaer;
	bool MoveFlag;
	GameObject realObject;
	
	protected override void Open(){
		realObject.transform.localScale = new Vector3(0, 0, 1);
		
		base.Open();
	}

	/// <summary>
	/// Shared handler for both buttons, acting only on an ok press. The WAIT branch sets BIG, so
	/// the BIG_END check cannot also fire on the same press.
	/// </summary>
	void click(tk2dButton source) {
		if(isOkButton(source))
		{
			if (step == WAIT ){ 
				step=BIG;
				GameManager.TutoStop = true;
				Library.soundPlay("sound_ok");
				
				Destroy(QIcon);
			}
			if (step == BIG_END ){ 
				step=ERASE;
				GameManager.TutoStop = false;
				Library.soundPlay("sound_ok");
			}
			
		}
	}
	
	public bool isOkButton(tk2dButton source)
	{
		return source.messageName == "ok" ? true : false;
	}

	void Update () {
		
		
		// Reapplied every frame, overriding the zero scale from Start; visible size then comes
		// from realObject's transform scale.
		sprite.scale = new Vector3(323, 323, 1);
		
		
		switch( step ){
			case FIRST:
				step = FIRST_MOVE;
				realObject.transform.localScale = new Vector3(0,0,1);
			break;
			case FIRST_MOVE:
				realObject.transform.localScale = new Vector3(0,0,1);
				// Moves 5 units per frame: from the start x of 100 it reaches 0 after 20 frames,
				// ending the step.
				if(gameObject.transform.localPosition.x >= 1) {
					gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - 5, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
				} else {
					step = WAIT;
				}
			
			break;
			case WAIT:
			
				firstWaitTimer -= Time.deltaTime;
				if(firstWaitTimer <= 0){
					step = ERASE;
				}
				if(MoveFlag) {
					Qsprite.transform.localPosition = new Vector3(Qsprite.transform.localPosition.x,Qsprite.transform.localPosition.y - (Time.deltaTime * 8),Qsprite.transform.localPosition.z);
				} else {
					
				Qsprite.transform.localPosition = new Vector3(Qsprite.transform.localPosition.x,Qsprite.transform.localPosition.y + (Time.deltaTime * 8),Qsprite.transform.localPosition.z);
				}
				
				MoveTimaer += Time.deltaTime;
				if(MoveTimaer >= MAX_MOVE_TIME) { MoveTimaer = 0.0f; if(MoveFlag) { MoveFlag = false; } else { MoveFlag=true; }}
			
			break;
			case BIG:
				
				var isWindowMoving = false;
				
				// The vertical move is clamped but not counted in isWindowMoving: from 370 it
				// reaches 240 in 5 frames, before the horizontal move (775 to 400 at 20 per frame,
				// 19 frames) ends.
				if( realObject.transform.localPosition.y > 240 ){
					realObject.transform.localPosition = new Vector3(realObject.transform.localPosition.x, realObject.transform.localPosition.y - 30,realObject.transform.localPosition.z);
				}else{
					realObject.transform.localPosition = new Vector3(realObject.transform.localPosition.x, 240,realObject.transform.localPosition.z);
				
				}
				if( realObject.transform.localPosition.x > 400 ){
					realObject.transform.localPosition = new Vector3(realObject.transform.localPosition.x - 20, realObject.transform.localPosition.y,realObject.transform.localPosition.z);
					isWindowMoving = true;
				}else{
					realObject.transform.localPosition = new Vector3(400, realObject.transform.localPosition.y,realObject.transform.localPosition.z);
				
				}
				
				
				// Scale grows by elapsed time, so going from 0 to 1 takes about one second.
				var growth = Time.deltaTime;
				if( realObject.transform.localScale.x < 1.0 ){
					realObject.transform.localScale = new Vector3(realObject.transform.localScale.x+growth, realObject.transform.localScale.y+growth,1);
					isWindowMoving = true;
				}else{
					realObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					
				}
				if( isWindowMoving == false ){
					step = BIG_END;
				}
				
			break;
			case BIG_END:
				// Touch alternative to the ok button, which also removes the character, text and
				// any objects listed on the panel's tutoMessageClose.
				if (  Library.getToush() ){
					step = ERASE;
					GameManager.TutoStop = false;
					Library.soundPlay("sound_ok");
					
					Destroy(hime);
					Destroy(moji);
				
					
						tutoMessageClose messageClose = (tutoMessageClose)realObject.GetComponent(typeof(tutoMessageClose));
							
						if (messageClose != null)
						{
							
							for(int i=0; i < messageClose.messageObj.Length; i++)
							{
								
								DestroyObject(messageClose.messageObj[i]);
							}
						}
					
				}
			break;
			case ERASE:
				// Alpha falls by elapsed time, so an opaque panel fades in about one second before
				// destruction.
				sprite.color = new Color(1,1,1, sprite.color.a - Time.deltaTime);
				if( sprite.color.a <= 0 ){
					DestroyObject(gameObject);
				}
				// The icon's alpha follows the panel's, so both fade together, unless the ok tap
				// already destroyed the icon.
				if (Qsprite != null) Qsprite.color = new Color(1,1,1, sprite.color.a - Time.deltaTime);
			break;
		}
		
	
		
		
	}
	
	void Start () {
		transform.localPosition = new Vector3( 100, 0, 0 );		
		
		Library.soundPlay("sound_create");
		var prefab = (GameObject)Resources.Load("Tuto/"+TextuerName);
 
		realObject = (GameObject)Instantiate(prefab);	
	
		
		realObject.transform.parent =  gameObject.transform;
		realObject.transform.localPosition = new Vector3( 775, 370, 1 );
		sprite = (tk2dSprite)realObject.GetComponent(typeof(tk2dSprite));
		sprite.color = new Color(1,1,1,1);
		sprite.scale = new Vector3(0,0,sprite.scale.z);
		Button = (tk2dButton)realObject.GetComponent(typeof(tk2dButton));
		Button.ButtonDownEvent += click;
		
		
		
        Qsprite = (tk2dSprite)QIcon.GetComponent(typeof(tk2dSprite));
		Qsprite.color = new Color(1,1,1,1);
		QIcon.transform.localPosition = new Vector3(360,-47,8);
		Button2 = (tk2dButton)Qsprite.GetComponent(typeof(tk2dButton));
		Button2.ButtonDownEvent += click;
		
		
	}
}
