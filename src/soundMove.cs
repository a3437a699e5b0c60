/*
 * Drives one AudioSource by its type. A sound effect plays once and then destroys its object, or
 * is destroyed at once when SE is off. Music follows the BGM setting and fades in, and after
 * StopBgm it fades out and destroys itself.
 */
using UnityEngine;
using System.Collections;
	
public class soundMove : MonoBehaviour {

	public const int TYPE_START = 1;
	public const int TYPE_END = 2;
	public const int TYPE_START_SE = 3;

	public const float BGM_VOL = 0.1f;

	public int type =0;
	// Use this for initialization

	void Start () {
		if (type == TYPE_START_SE) { //SEはサウンドの値で切り替え
                    if(!UserData.Instance.get_setting_se()){
                        Object.Destroy(gameObject);
                    }else{
    			StartCoroutine(PlaySound() );
                    }
		} else { //BGM系
                    // Music types start muted. For TYPE_START, StartBgm unmutes right away, and
                    // Update then mirrors the BGM setting each frame.
                    audio.mute = true;
		}
		
		if( type == TYPE_START ){
			StartBgm ();
		}
	}
	
	// Update is called once per frame
	void Update () {
			if (type == TYPE_START_SE) {
			}else if( type == TYPE_START ){
			if(UserData.Instance.get_setting_bgm()){
				audio.mute = false;
			}else{
				audio.mute = true;
			}
			if( audio.volume < BGM_VOL ){
				// Rises by 0.04 per second, so from silence it reaches BGM_VOL in 2.5 seconds. The
				// fade-out falls by about 0.067 per second, taking 1.5 seconds from 0.1.
				audio.volume += Time.deltaTime/25;
			}else{
				audio.volume = BGM_VOL;
			}
		}else if( type == TYPE_END ){
			audio.volume -= Time.deltaTime/15;
			if( audio.volume <= 0 ){
				DestroyObject(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Runs on every removal path: SE off, SE finished and fade-out end; only SEs were counted.
	/// </summary>
	protected void OnDestroy(){
		if (type == TYPE_START_SE)
			Niwatower.SoundNumChange(false);
	}
	
	public void StartBgm(){
		audio.time = 0;
		type = TYPE_START;
		audio.mute = false;
	}
	
	public void StopBgm(){
		type = TYPE_END;
	}
	
	public void StartSe(){
		audio.time = 0;
		type = TYPE_START_SE;
		audio.mute = false;
	}
	
	private IEnumerator PlaySound()
	{
		AudioSource source = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
		audio.PlayOneShot(source.clip);
		// Waits for the clip's length so the one-shot finishes before the object is destroyed.
		yield return new WaitForSeconds(source.clip.length);
		Object.Destroy(gameObject);
	}
}
