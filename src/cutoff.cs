/*
 * Each frame, sends currentvalue/maxvalue, clamped to 0 to 1 by InverseLerp, to the material's
 * _Cutoff. Awake resets currentvalue to 100, so it starts at 1.0.
 */
using UnityEngine;

public class cutoff : MonoBehaviour {

	public float maxvalue = 100f;

	public float currentvalue = 100f;

	void Awake ()
	{
		currentvalue = 100f;
		
		renderer.material.SetFloat ("_Cutoff", Mathf.InverseLerp (0f, maxvalue, currentvalue));
	}

	// Update is called once per frame
	void Update () {
	
		renderer.material.SetFloat ("_Cutoff", Mathf.InverseLerp (0f, maxvalue, currentvalue));
	
	}
}
