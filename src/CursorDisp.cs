/*
 * Each frame, shows the MapCursor object's position as map-chip coordinates in this text mesh.
 */
using UnityEngine;

public class CursorDisp : MonoBehaviour {
    
	UnityEngine.GameObject mapcursor;
    tk2dTextMesh mytext;

	void Start () 
	{
        mytext = GetComponent<tk2dTextMesh>();
		mapcursor = UnityEngine.GameObject.Find("MapCursor");
	}
	
	void Update() 
	{

		if (mytext && mapcursor)
		{
			// Divides by MapChipSize and truncates toward zero: x 70 with a chip size of 32 gives
			// 2.
			int ix = (int)(mapcursor.transform.localPosition.x / Niwatower.MapChipSize);
			int iy = (int)(mapcursor.transform.localPosition.y / Niwatower.MapChipSize);
			mytext.text = "(" + ix + "," + iy + ")";
			mytext.Commit();
		}
	}
}
