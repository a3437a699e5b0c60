/*
 * Holds public, inspector-editable four-entry float arrays of x, y and angle values for the work,
 * dead, dead2 and attack sets, plus two debug ints; nothing here reads or changes them.
 */
using UnityEngine;

public class waponAnimation : MonoBehaviour
{
    public int debug_nowAnime;

    public int debug_nowFrame;

    public float[] workX = new float[4];

    public float[] workY = new float[4];

    public float[] workAngle = new float[4];

    public float[] deadX = new float[4];

    public float[] deadY = new float[4];

    public float[] deadAngle = new float[4];

    public float[] deadX2 = new float[4];

    public float[] deadY2 = new float[4];

    public float[] deadAngle2 = new float[4];

    public float[] attackX = new float[4];

    public float[] attackY = new float[4];

    public float[] attackAngle = new float[4];
}
