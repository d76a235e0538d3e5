/*
 * Base for clickable scene objects: tags itself on Start, and both handlers do nothing unless
 * overridden.
 */
using UnityEngine;

public class ClickableObject : MonoBehaviour
{
    private void Start()
    {
        gameObject.tag = "ClickableObject";
    }

    public virtual void OnClick()
    {

    }

    public virtual void OnCollect()
    {

    }
}
