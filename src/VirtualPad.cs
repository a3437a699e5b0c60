/*
 * Logs each mouse drag over its collider, then runs its own OnMouseDown handler.
 */
using UnityEngine;

public class VirtualPad : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	
	}
	
	void OnMouseDown ()
	{
		
		
	}
	
	void OnMouseDrag ()
	{
		Debug.Log("DRAG:");
		OnMouseDown ();
	}
	
	void OnMouseUp ()
	{
		
	}
}
