using UnityEngine;

/// <summary>
/// Keeps only the first instance; a later one destroys only its component, not its GameObject.
/// </summary>
public class ButtonManager : MonoBehaviour {

    static ButtonManager mInstance;

    public static ButtonManager Instance
    {
        get
        {
            return mInstance;
        }
    }

	// Use this for initialization
    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
