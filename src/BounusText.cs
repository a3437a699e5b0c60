/*
 * Fades a text out and floats it upward at 16 units per second, destroying it once alpha reaches
 * zero; both stop while the game is paused.
 */
using UnityEngine;

public class BounusText : MonoBehaviour
{

	tk2dTextMesh textMesh;

	// Use this for initialization
	void Start ()
	{
		textMesh = (tk2dTextMesh)gameObject.GetComponent(typeof(tk2dTextMesh));
	}
	
	// Update is called once per frame
	void Update ()
	{	
		//停止処理
		if(GameManager.isGameStop())return;	
		// Alpha drops half a unit per second, so text starting at full alpha lasts 2 s.
		textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, textMesh.color.a - Time.deltaTime / 2.0f);

		if(textMesh.color.a <= 0.0f)
		{
			DestroyObject (gameObject);
		}

		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + Time.deltaTime * 16, transform.localPosition.z);
	}
}
