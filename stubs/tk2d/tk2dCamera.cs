// Stand-in for tk2dCamera (2D Toolkit): the game's camera. Its native resolution (description field
// "resolution"; the screen's pixel size when not given) fills the screen at ForceScale 1; a larger
// ForceScale zooms in. It sets up the Camera on its object: screen lower-left at the camera
// position, world units per pixel = resolution.y / (screen height * ForceScale).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public static tk2dCamera inst;

    public Vector2 resolution;

    float forceScale = 1f;
    float requestedScale;
    bool scaleRequested;
    Camera cam;

    public Camera mainCamera
    {
        get
        {
            if (cam == null) cam = GetComponent<Camera>();
            return cam;
        }
    }

    public float ForceScale
    {
        get { return forceScale; }
        set
        {
            if (value > 0f) forceScale = value;
            Apply();
        }
    }

    // A requested scale takes effect at the camera's next LateUpdate.
    public float ReqForceScale
    {
        set { requestedScale = value; scaleRequested = true; }
    }

    void Awake()
    {
        inst = this;
        if (resolution.x <= 0f || resolution.y <= 0f)
            resolution = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
        Apply();
    }

    void LateUpdate()
    {
        if (scaleRequested)
        {
            scaleRequested = false;
            ForceScale = requestedScale;
        }
    }

    void Apply()
    {
        Camera c = mainCamera;
        if (c == null) return;
        c.lowerLeftOrigin = true;
        c.orthoSize = resolution.y / 2f / forceScale;
    }
}
