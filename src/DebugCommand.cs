using UnityEngine;

public class DebugCommand : MonoBehaviour
{
    public static bool DebugStop = false;

    const float PRIORITY_INTER = 0.05f;

    // Use this for initialization
    void Start ()
    {
        
    }
	
    // Update is called once per frame
    void Update ()
    {
	    // DebugStop is static, so setting it halts every instance at once; after both checks
	    // nothing else runs.
	    if( DebugStop )
	    {
	        return;
	    }
	
		if(GameManager.isGameStop())
    	{
            return;
	    }
    }
}
