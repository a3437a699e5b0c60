/*
 * Fades the attached sprite's alpha over MaxTime seconds. PlayFade sets the starting alpha and
 * starts the timer. Update then advances Timer, maps it to a 0-to-1 Alpha and lerps the sprite's
 * alpha in the chosen direction until Timer reaches MaxTime.
 */
using UnityEngine;

public class Fade : MonoBehaviour {

    public enum FadeType
    {
        FadeIn,
        FadeOut,
    }

    public float Timer;
    public bool Play;
    public FadeType Type;
    public float MaxTime = 1f;

    public float Alpha = 1f;
    private tk2dSprite mSprite;

    /// <summary>
    /// The sprite is looked up once, on first use, and then cached.
    /// </summary>
    tk2dSprite FadeSprite
    {
        get
        {
            if (mSprite == null)
            {
                mSprite = GetComponent<tk2dSprite>();
            }
            return mSprite;
        }
    }

    void Start ()
    {
	}
	
	void Update ()
    {
        if (Play)
        {
            Timer += Time.deltaTime;
            // Clamping to MaxTime makes the last frame land exactly on full progress and stops
            // playback.
            if (Timer > MaxTime)
            {
                Timer = MaxTime;
                Play = false;
            }

            // With MaxTime 1 and Timer 0.25, Alpha is 0.25. FadeIn then gives sprite alpha 0.25,
            // and FadeOut gives 0.75.
            Alpha = Timer / MaxTime;

            if (FadeSprite)
            {
                Color color = FadeSprite.color;
                switch (Type)
                {
                    case FadeType.FadeIn:
                        color.a = Mathf.Lerp(0f, 1f, Alpha);
                        break;
                    case FadeType.FadeOut:
                        color.a = Mathf.Lerp(1f, 0f, Alpha);
                        break;
                }
                FadeSprite.color = color;
            }
        }
	}

    public void PlayFade(FadeType type)
    {
        // A MaxTime of zero or less ignores the request, so Update never divides by zero.
        if (MaxTime > 0f)
        {
            Alpha = 0;
            Type = type;
            Timer = 0;
            Play = true;

            Color color = FadeSprite.color;
            switch (Type)
            {
                case FadeType.FadeIn:
                    color.a = 0f;
                    break;
                case FadeType.FadeOut:
                    color.a = 1f;
                    break;
            }
            FadeSprite.color = color;
        }
    }

    public bool isEndAnimation()
    {
        // This is also true before any fade has been played, unless Play was set in the inspector.
        return !Play;
    }
}
