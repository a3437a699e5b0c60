/*
 * Static helpers that drive a character's tk2d animation together with its arm and weapon sprites.
 * ChangeAnimeation switches the body clip and restarts the arm on the same clip from frame 0.
 * UpdateWeponAnimeSeting then copies the body frame to the arm and places the weapon using
 * per-frame offset and angle tables chosen by the current clip. Characters that
 * charaStatics.getNomove flags are skipped by both of these methods.
 */
using UnityEngine;

public class animeBase : MonoBehaviour
{
	public const int ANIME_STATUS_STOP = charaStatus.ANIME_NORMAL;
	public const int ANIME_DEAD = charaStatus.ANIME_DEAD;
	public const int ANIME_DEAD2 = charaStatus.ANIME_DEAD_MEET;
	public static void ChangeAnimeation(GameObject obj, int id, charaStatus o_Status)
	{
		if(charaStatics.getNomove (o_Status.charaType) == true)
		{
			return;
		}
		var anime = (tk2dAnimatedSprite)obj.GetComponent(typeof(tk2dAnimatedSprite));
		// Setting the same clip again is skipped, so a running animation is not restarted on each
		// call. A change plays from frame 0, and the arm, when present, follows.
		if(id != anime.clipId)
		{
			anime.clipId = id;
			anime.Play();
			anime.SetFrame(0);
			
			if(o_Status.get_armObj() != null)
			{
				GameObject o_Arm = o_Status.get_armObj();
				var o_AnimeArm = (tk2dAnimatedSprite)o_Arm.GetComponent(typeof(tk2dAnimatedSprite));
				o_AnimeArm.clipId = id;
				o_AnimeArm.Play();
				o_AnimeArm.SetFrame(0);
			}
		}
	}
	
	public static void UpdateWeponAnimeSeting(GameObject obj, charaStatus o_Status)
	{
		if(charaStatics.getNomove (o_Status.charaType) == true)
		{
			return;
		}
		// This form repositions only once the body frame has changed; calling the three-argument
		// form with turn true skips that check.
		UpdateWeponAnimeSeting( obj, o_Status, false);
	}
	
	public static void UpdateWeponAnimeSeting(GameObject obj, charaStatus o_Status, bool turn)
	{
		GameObject o_Wepon = o_Status.get_weponObj();
		
		if(o_Wepon == null)
		{
			return;
		}
		
		var anime = (tk2dAnimatedSprite)obj.GetComponent(typeof(tk2dAnimatedSprite));
		int nowframe = anime.GetFrame();
		
		// A frame or clip of -1 means nothing is playing, so there is no table entry to read.
		if(nowframe == -1)
		{
			return;
		}
		
		int nowAnime = anime.clipId;
		
		if(nowAnime == -1)
		{
			return;
		}
		
		if(turn == false)
		{
			if(anime.GetChangeFrame() == false)
			{
				return;
			}
		}
		
		//共通が同じフレームにアニメをセットする
		GameObject o_Arm = o_Status.get_armObj();
		var o_AnimeArm = (tk2dAnimatedSprite)o_Arm.GetComponent(typeof(tk2dAnimatedSprite));
		o_AnimeArm.SetFrame(anime.GetFrame());
		
		waponAnimation wanime = (waponAnimation)o_Wepon.GetComponent(typeof(waponAnimation));
		wanime.debug_nowAnime = nowAnime;
		wanime.debug_nowFrame = nowframe;
		
		float px = 0;
		float py = 0;
		float pa = 0;
		
		// The clip id is matched against charaState values, and the frame number indexes that
		// state's table: ATTACK on frame 3 reads attackX[3], attackY[3] and attackAngle[3]. Other
		// clips leave the weapon at 0,0 with angle 0.
		if(nowAnime == (int)charaStatics.charaState.ATTACK)
		{
			px = wanime.attackX[nowframe];
			py = wanime.attackY[nowframe];
			pa = wanime.attackAngle[nowframe];
		}else if(nowAnime == (int)charaStatics.charaState.WORKING)
		{
			px = wanime.workX[nowframe];
			py = wanime.workY[nowframe];
			pa = wanime.workAngle[nowframe];
		}else if(nowAnime == (int)charaStatics.charaState.DEAD)
		{
			px = wanime.deadX[nowframe];
			py = wanime.deadY[nowframe];
			pa = wanime.deadAngle[nowframe];
		}else if(nowAnime == (int)charaStatics.charaState.DEAD2)
		{
			px = wanime.deadX2[nowframe];
			py = wanime.deadY2[nowframe];
			pa = wanime.deadAngle2[nowframe];
		}
		
		var sprite = (tk2dAnimatedSprite)o_Wepon.GetComponent(typeof(tk2dAnimatedSprite));
		// A weapon sprite mirrored with scale.x -1 mirrors its offset and angle too, so x 4 at 30
		// degrees becomes x -4 at -30 degrees.
		if(sprite.scale.x == -1)
		{
			px *= -1;
			pa *= -1;
		}
		
		Vector3 pos = new Vector3(px, py, o_Wepon.transform.localPosition.z);
		o_Wepon.transform.localPosition = pos;
		// Only the z rotation is replaced, and the local z position is kept.
		o_Wepon.transform.eulerAngles = new Vector3(o_Wepon.transform.eulerAngles.x, o_Wepon.transform.eulerAngles.y, pa);
		
		Vector3 scl = new Vector3(o_Wepon.transform.localScale.x, o_Wepon.transform.localScale.y, o_Wepon.transform.localScale.z);
		o_Wepon.transform.localScale = scl;
	}
	
	public static void AnimeCompatibility(GameObject obj, charaStatus o_Status)
	{
	}
	
	public static void AnimeStop(tk2dAnimatedSprite anime)
	{
		// Pauses instead of stopping, so AnimeStart resumes on the same frame. playAutomatically
		// marks the running state, so repeated calls do nothing.
		if(anime.playAutomatically == true){
			anime.playAutomatically = false;
			anime.paused = true;
		}		
	}
	
	public static void AnimeStart(tk2dAnimatedSprite anime)
	{
		if(anime.playAutomatically == false){
			anime.playAutomatically = true;
			anime.paused = false;
		}
	}
}
