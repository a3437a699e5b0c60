using UnityEngine;

public class DebugTime : MonoBehaviour
{
	private int frame = 0;

    // Use this for initialization
    void Start ()
    {
        // The object destroys itself on start, so the display below only runs if this line is
        // taken out.
        Destroy(gameObject);        
    }
	
	// Update is called once per frame
	void Update ()
	{
		frame++;
		
		// Refreshes every 20 frames; the value shown is the rate implied by the last frame alone,
		// not an average.
		if( frame >= 20 )
	    {
            tk2dTextMesh mesh = (tk2dTextMesh)gameObject.GetComponent(typeof(tk2dTextMesh));
            mesh.text = (1.0f / Time.deltaTime).ToString();
            mesh.Commit();
            frame = 0;
        }
	}
}
