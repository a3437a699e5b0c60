/*
 * Drives an arrow sprite that points from a base point to a target. SetBase moves the arrow to the
 * base with zero length, and SetTarget stores the angle and distance. Update applies them only
 * while the renderer is enabled, which Show and Hide toggle.
 */
using UnityEngine;

/// <summary>
/// Flick arrow guide
/// 矢印ガイド
/// </summary>
public class FlickArrowGuid : MonoBehaviour 
{
	public float ArrowAngle;
	public Vector2 vBasePosition;
	public Vector2 vTargetPosition;
	private tk2dSlicedSprite slicesprite;

	public float ArrowLength = 10;
	
	void Start () 
	{
		slicesprite = this.GetComponent<tk2dSlicedSprite>();
		vBasePosition  = Vector2.zero;
		vTargetPosition = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(this.Active)
			UpdateArrow();
	}
	
	private void UpdateArrow()
	{
		this.transform.localEulerAngles = new Vector3(0,0,ArrowAngle);
		if(slicesprite)
			slicesprite.dimensions = new Vector2(ArrowLength, 28);
	}
	
	public bool Active
	{
		get{return this.renderer.enabled;}
	}
	
	
	public void Show()
	{
		this.renderer.enabled = true;
	}
	
	public void Hide()
	{
		this.renderer.enabled = false;
	}
	
	public void SetBase(Vector2 basepos)
	{
		Vector3 newpos = transform.localPosition;
		newpos.x = basepos.x;
		newpos.y = basepos.y;
		transform.localPosition = newpos;
		vBasePosition = basepos;
		ArrowLength = 0;
		UpdateArrow();
	}

	/// <summary>
	/// The angle is in degrees from atan2 of the offset, and the length is the distance. Base (0,0)
	/// and target (10,10) give 45 degrees and about 14.14. The sprite height always stays 28.
	/// </summary>
	public void SetTarget(Vector2 targetpos)
	{
		ArrowAngle =  180/Mathf.PI*Mathf.Atan2(
			targetpos.y - vBasePosition.y,
			targetpos.x - vBasePosition.x);
		
		ArrowLength = Vector2.Distance(vBasePosition, targetpos);
		vTargetPosition = targetpos;
	}
	
	public Vector2 getvTargetPosition ()
	{
		return vTargetPosition;
	}

	public Vector2 getvTargetPositionBase()
	{
		return new Vector2( this.transform.localPosition.x, this.transform.localPosition.y );
	}

}
