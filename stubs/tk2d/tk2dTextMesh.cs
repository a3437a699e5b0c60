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

    public string ShownText { get { return built ? shownText : text ?? ""; } }

    void Awake() { Commit(); }

    public void Commit()
    {
        shownText = text ?? "";
        built = true;
    }
}
