using UnityEngine;

public class CenterUI : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // Centre of an 800x480 layout; z is replaced by the effect draw priority.
        Vector3 dispCenterPos = new Vector3(400f, 240f, 0);
        dispCenterPos.z = Niwatower.PRI_EFFECT;
        gameObject.transform.localPosition = dispCenterPos;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
