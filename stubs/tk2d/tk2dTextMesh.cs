// Stand-in for tk2dTextMesh (2D Toolkit): keeps text and colour; like the real one, a change shows
// only after Commit(). The player prints ShownText.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;

    bool built;
    string shownText = "";
    Color shownColor = Color.white;

    public string ShownText { get { return built ? shownText : text ?? ""; } }
    public Color ShownColor { get { return built ? shownColor : color; } }

    void Awake() { Commit(); }

    public void Commit()
    {
        shownText = text ?? "";
        shownColor = color;
        built = true;
    }
}
