// Stand-in for tk2dAnimatedSprite and its animation clips (2D Toolkit): a sprite that plays one of
// its clips (description field "clips": name, frames, fps, loop, optional frameSprites), advancing
// frames in Update by Time.deltaTime.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteAnimationClip
{
    public string name = "";
    public int frames = 1;                   // frame count
    public float fps = 30f;
    public bool loop = true;                 // false: stops on the last frame
    public string[] frameSprites;            // optional: the sprite name each frame shows
}

public class tk2dAnimatedSprite : tk2dSprite
{
    public tk2dSpriteAnimationClip[] clips;
    public int defaultClipId;                // the clip at creation
    public bool playAutomatically;           // starts playing at Start
    public bool paused;                      // freezes the playing clip where it is

    const int Unset = int.MinValue;
    int clip = Unset;
    int frame;
    float clipTime;                          // in frames since the clip's start
    bool playing, frameChanged, roundDone;

    int CurrentClipId { get { if (clip == Unset) clip = defaultClipId; return clip; } }

    tk2dSpriteAnimationClip CurrentClip
    {
        get
        {
            int id = CurrentClipId;
            return clips != null && id >= 0 && id < clips.Length ? clips[id] : null;
        }
    }

    static int FrameCount(tk2dSpriteAnimationClip c) { return c.frames < 1 ? 1 : c.frames; }

    // Setting another clip switches to it at frame 0; playing or not stays as it was.
    public int clipId
    {
        get { return CurrentClipId; }
        set
        {
            if (value == CurrentClipId) return;
            clip = value;
            frameChanged = true;
            ShowFrame(0);
        }
    }

    public string CurrentClipName { get { tk2dSpriteAnimationClip c = CurrentClip; return c != null ? c.name : ""; } }

    public int GetClipIdByName(string name)
    {
        if (clips != null)
            for (int i = 0; i < clips.Length; i++)
                if (clips[i] != null && clips[i].name == name) return i;
        return -1;
    }

    // Plays the current clip from its first frame.
    public void Play()
    {
        playing = CurrentClip != null;
        ShowFrame(0);
    }

    public void Stop() { playing = false; }

    public void SetFrame(int f) { ShowFrame(f); }

    // The frame shown of the current clip, -1 when there is no clip.
    public int GetFrame() { return CurrentClip != null ? frame : -1; }

    // True when the shown frame changed since the previous update of this sprite.
    public bool GetChangeFrame() { return frameChanged; }

    // True on the update in which the clip played through its last frame.
    public bool Get_A_round_Anime() { return roundDone; }

    void ShowFrame(int f)
    {
        tk2dSpriteAnimationClip c = CurrentClip;
        if (c == null) return;
        f = Mathf.Clamp(f, 0, FrameCount(c) - 1);
        clipTime = f;
        if (f != frame) frameChanged = true;
        frame = f;
        if (c.frameSprites != null && c.frameSprites.Length > 0)
        {
            int id = FindSprite(c.frameSprites[f % c.frameSprites.Length]);
            if (id >= 0) spriteId = id;
        }
    }

    void Start()
    {
        if (playAutomatically) Play();
    }

    void Update()
    {
        frameChanged = false;
        roundDone = false;
        tk2dSpriteAnimationClip c = CurrentClip;
        if (!playing || paused || c == null || c.fps <= 0f) return;

        int count = FrameCount(c);
        clipTime += Time.deltaTime * c.fps;
        if (clipTime >= count)
        {
            roundDone = true;
            if (c.loop) clipTime %= count;
            else { clipTime = count - 1; playing = false; }
        }
        int f = (int)clipTime;
        float keep = clipTime;
        if (f != frame) ShowFrame(f);
        clipTime = keep;
    }
}
