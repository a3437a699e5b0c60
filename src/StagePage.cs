/*
 * Drives one stage page in the stage select. Start calls Setup, which fills the Info panel, loads
 * the screenshot and caches the local position. PlayScrollAnimation starts a slide. Each frame,
 * Update then moves the cached x by ScrollSpeed times deltaTime in the chosen direction and
 * subtracts the same amount from ScrollValue until it runs out.
 */
using UnityEngine;

public class StagePage : MonoBehaviour {

	public int StageNo;

	public int RealStageNo;

	//スクリーンショットのファイル名
	public string ScreenShotName;

	//開けているか
	public bool   Unlock;

	public tk2dTextMesh TextName;
	public tk2dTextMesh TextNo;

	//ステージスクリーンショット画像
	public tk2dSprite SpriteScreenShot;
	public tk2dSprite SpriteScreenShot2;

	//ステージ情報
	public StageSelInfo Info;

	public Vector3	Position;

	/// <summary>
	/// Speed is in local units per second.
	/// </summary>
	public const  float	ScrollSpeed = 10.0f;
	public float ScrollValue;

	public bool Play;
	public enum ScrollDirection{
		Left,
		Right
	};
	public ScrollDirection Direction;

	// Use this for initialization
	void Start () {
		Setup();
	}
	
	// Update is called once per frame
	void Update () {
		if( Play ){
			// At a deltaTime of 0.02 the step is 0.2, so a ScrollValue of 10 stops after about 50
			// frames. The last step can overshoot by up to one step.
			float scrollvalue= ScrollSpeed * Time.deltaTime;
			float offset = 0.0f;
			switch(Direction){
			case ScrollDirection.Left:
				offset = -scrollvalue;
				break;
			case ScrollDirection.Right:
				offset = scrollvalue;
				break;
			}
			
			SetPositionX( Position.x + offset );
			
			ScrollValue -= scrollvalue;
			if(ScrollValue <= 0.0f){
				Play = false;
			}
		}
	}

	public void Setup(){
		if (Info) {
			Info.Setup (StageNo);
		}

		LoadScreenShot();

		// Caching lets SetPositionX change only x while keeping y and z.
		Position = this.transform.localPosition;
	}

	public void SetPositionX( float x ){
		Position.x = x;
		
		this.transform.localPosition = Position;
	}

	public void SetScroll(float v){
		ScrollValue = v;
	}

	public void PlayScrollAnimation( ScrollDirection dir, float scrollvalue )
	{
		Play = true;
		Direction = dir;
		
		SetScroll(scrollvalue);
	}

	public void LoadScreenShot()
	{
		if (SpriteScreenShot) {
			int no=RealStageNo;

			//avaslable area ss
			string name = "SS_" + no;

			Debug.Log("LoadScreenShot = " + name);
			SpriteScreenShot.spriteId = SpriteScreenShot.GetSpriteIdByName( name );

			// For numbers 101 and up, a sprite id of 0 is treated as not found. The sprite is then
			// switched to SpriteScreenShot2's collection and the name is looked up again there.
			if( no >= 101 && SpriteScreenShot.spriteId == 0 ){
				SpriteScreenShot.SwitchCollectionAndSprite( SpriteScreenShot2.collection, 0 );
				SpriteScreenShot.spriteId =SpriteScreenShot.GetSpriteIdByName( name );
			}
		}
	}
}
