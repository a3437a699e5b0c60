// Stand-in for tk2dButton (2D Toolkit): a touch button. A press shows buttonDownSprite and raises
// ButtonDownEvent; the release shows buttonPressedSprite (back to buttonUpSprite after a moment)
// and raises ButtonUpEvent. Sprite names missing from the sprite's collection leave it as it is.
// Button sounds (optional clips) are silenced by Set_NOSound(true). There is no hit test here: the
// player's `tap NAME` calls HostPress/HostRelease, as a touch over the button would.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public Camera viewCamera;
    public string buttonDownSprite = "";
    public string buttonUpSprite = "";
    public string buttonPressedSprite = "";
    public AudioClip buttonDownSound, buttonUpSound, buttonPressedSound;
    public string messageName = "";

    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonUpEvent;

    const float PressedShowTime = 0.1f;      // how long the pressed sprite shows after a release

    static bool noSound;
    tk2dBaseSprite sprite;
    int downId = -1, upId = -1, pressedId = -1;
    bool held;
    float pressedLeft;

    public static void Set_NOSound(bool flag) { noSound = flag; }
    internal static void ResetSound() { noSound = false; }

    void Start()
    {
        if (viewCamera == null) viewCamera = tk2dCamera.inst != null ? tk2dCamera.inst.mainCamera : Camera.main;
        UpdateSpriteIds();
    }

    // Looks the three sprite names up again in the sprite on this object.
    public void UpdateSpriteIds()
    {
        sprite = GetComponent<tk2dBaseSprite>();
        downId = sprite != null ? sprite.FindSprite(buttonDownSprite) : -1;
        upId = sprite != null ? sprite.FindSprite(buttonUpSprite) : -1;
        pressedId = sprite != null ? sprite.FindSprite(buttonPressedSprite) : -1;
    }

    public void HostPress()
    {
        if (held) return;
        held = true;
        pressedLeft = 0f;
        Show(downId);
        PlaySound(buttonDownSound);
        if (ButtonDownEvent != null) ButtonDownEvent(this);
    }

    public void HostRelease()
    {
        if (!held) return;
        held = false;
        if (pressedId >= 0) { Show(pressedId); pressedLeft = PressedShowTime; }
        else Show(upId);
        PlaySound(buttonUpSound);
        PlaySound(buttonPressedSound);
        if (ButtonUpEvent != null) ButtonUpEvent(this);
    }

    void Update()
    {
        if (pressedLeft <= 0f) return;
        pressedLeft -= Time.deltaTime;
        // Back to the up sprite unless something else changed the sprite meanwhile.
        if (pressedLeft <= 0f && sprite != null && sprite.spriteId == pressedId) Show(upId);
    }

    void Show(int id)
    {
        if (sprite != null && id >= 0) sprite.spriteId = id;
    }

    void PlaySound(AudioClip clip)
    {
        if (noSound || clip == null) return;
        AudioSource source = audio != null ? audio : gameObject.AddComponent<AudioSource>();
        source.PlayOneShot(clip);
    }
}
