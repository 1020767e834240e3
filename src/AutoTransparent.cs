using UnityEngine;

/// <summary>
/// Lowers the alpha of the renderer's materials on each frame ClearSight asks, and sets it back to
/// opaque on the first frame it does not. The colour itself is left to MaterialColourizer.
/// </summary>
public class AutoTransparent : MonoBehaviour 
{
    public float TransparentAlpha = 0.3f;

    private bool asked;

    public void BeTransparent()
    {
        asked = true;
        SetAlpha(TransparentAlpha);
    }

    // LateUpdate runs after every Update, so this frame's requests from ClearSight are in.
    private void LateUpdate()
    {
        if (!asked)
        {
            SetAlpha(1);
        }

        asked = false;
    }

    private void SetAlpha(float alpha)
    {
        foreach (Material m in GetComponent<Renderer>().materials)
        {
            Color c = m.color;
            c.a = alpha;
            m.color = c;
        }
    }
}
