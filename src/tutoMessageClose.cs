using UnityEngine;

/// <summary>
/// Holds message objects set in the editor. It has no behaviour.
/// </summary>
public class tutoMessageClose: MonoBehaviour
{
    public GameObject[] messageObj;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
