using UnityEngine;

/// <summary>
/// Empty behaviour. The private ok method has no body.
/// </summary>
public class TutoClick : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

	private void ok()
	{
	}
}
