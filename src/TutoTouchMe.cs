/*
 * An AGUI widget that pulls its child sprite diagonally out and back. Timer ramps from 0 to
 * PullTime, holds there for WaitTime, then ramps back to 0, once per Draw call. Open must run
 * before Draw, because it fetches the sprite and resets the timers.
 */
using UnityEngine;

public class TutoTouchMe : AGUI
{
    public float PullTime = 1.0f;
    public float WaitTime = 0.5f;
    public float MoveValue = 30.0f;

    public tk2dSprite SpriteTouchMe = null;
    public float Timer = 0.0f;
    public float WaitTimer = 0.0f;
    public bool Reverse = false;
  
    public Vector3 Position = Vector3.zero;


    protected override void  Open()
    {
        SpriteTouchMe = this.GetComponentInChildren<tk2dSprite>();
        Timer = 0.0f;
        WaitTimer = 0.0f;
        Reverse = false;
        base.Open();
    }
    
    protected override void Draw()
    {
        if (Reverse)
        {
            Timer -= Time.deltaTime;
            if (Timer < 0.0f)
            {
                Timer = 0.0f;
                WaitTimer = 0.0f;
                Reverse = false;
            }
        }
        else
        {
            Timer += Time.deltaTime;
            if (Timer > PullTime)
            {
                Timer = PullTime;
                // WaitTimer only accumulates while Timer is pinned at PullTime, so the hold starts
                // after the pull finishes.
                WaitTimer += Time.deltaTime;
                if (WaitTimer > WaitTime)
                {
                    Reverse = true;
                }
            }
        }
        // Example: PullTime 1, Timer 0.5, MoveValue 30 gives rate 0.5 and a sprite offset of (15,
        // 15).
        float rate = Timer / PullTime;
        Position.x = Mathf.Lerp(0.0f, MoveValue, rate);
        Position.y = Mathf.Lerp(0.0f, MoveValue, rate);
        // Fixed depth for the sprite, whatever MoveValue is.
        Position.z = -2.1f;
        this.SpriteTouchMe.transform.localPosition = Position;

        base.Draw();
   }

}
