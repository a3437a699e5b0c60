using UnityEngine;

public class effectRoute : MonoBehaviour
{
	float alphe = 1.0f;
	tk2dAnimatedSprite sprite;
	// Use this for initialization
	void Start ()
	{
		sprite = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
	}

	public void SetAngle(float angle)
	{
		transform.localEulerAngles = new Vector3(0.0f,0.0f,angle);
	}


	// Update is called once per frame
	void Update ()
	{
		//停止処理
		if(GameManager.isGameStop())return;

		sprite.color = new Color(1, 1, 1, alphe);
		// The alpha reaches 0 in about 0.71 s.
		alphe -= Time.deltaTime * 1.4f;
		if(alphe <= 0)Destroy(gameObject);
	}
}
