/*
 * Base class for HUD screens. It shows or hides the GUIText and GUITexture on an object and on
 * every descendant transform, so a whole group of labels toggles together.
 */
using UnityEngine;

public class BaseGuiScreen : MonoBehaviour
{
    protected void ShowObject(GUIText obj, bool doShow)
    {
        ShowObject(obj.transform, doShow);
    }

    protected void ShowObject(GUITexture obj, bool doShow)
    {
        ShowObject(obj.transform, doShow);
    }

    protected void ShowObject(Transform obj, bool doShow)
    {
        if (obj.guiText)
        {
            obj.guiText.enabled = doShow;
        }
        if (obj.guiTexture)
        {
            obj.guiTexture.enabled = doShow;
        }
        foreach (Transform child in obj.transform)
        {
            ShowObject(child, doShow);
        }
    }
}
