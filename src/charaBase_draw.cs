using UnityEngine;
public class charaBase_draw : moveBase {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The status is looked up again every frame rather than cached, so a charaStatus added or
		// replaced at runtime is picked up next frame.
		charaStatus status = (charaStatus)gameObject.GetComponent(typeof(charaStatus));
		move(status);
	}

	private void move(charaStatus o_Status){
		CompatibilityAnime (o_Status);
	}
	
	/// <summary>
	/// アニメと武器装備の処理を融合させて、対応するアニメのみ表示
	/// </summary>
	/// <param name="o_Status">オブジェクトのステータス</param>
	private void CompatibilityAnime(charaStatus o_Status){
		// Runs after the status lookup each frame, so the weapon animation shown always matches
		// the equipment in the current status.
		animeBase.UpdateWeponAnimeSeting (gameObject, o_Status);
	}
}
