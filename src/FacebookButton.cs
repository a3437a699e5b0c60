/*
 * Empty component: none of its methods have a body.
 */
using UnityEngine;

public class FacebookButton : MonoBehaviour {

    public FacebookButton()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void Facebook()
    {
    }
}
