using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public Color FillColour;
    public bool In = true;
    public float FadeInDuration = 2.0f;
    public float FadeOutDuration = 0.5f;
    public bool MatchCameraColour;
    public int FadeOutWait;

    Texture2D m_FadeTexture;
    GUIStyle m_BackgroundStyle = new GUIStyle();
    Color m_CurrentScreenOverlayColor = new Color(0, 0, 0, 0);
    Color m_TargetScreenOverlayColor = new Color(0, 0, 0, 0);
    Color m_DeltaColor = new Color(0, 0, 0, 0);
    /// <summary>
    /// A negative GUI depth draws this overlay above OnGUI output that has a higher depth.
    /// </summary>
    int m_FadeGUIDepth = -1000;

    void Awake()
    {
        // The fade steps by Time.deltaTime, so a time scale of 0 left from elsewhere would freeze
        // it. It is reset first for that reason.
        Time.timeScale = 1;
        m_CurrentScreenOverlayColor = new Color(0, 0, 0, 0);
        m_TargetScreenOverlayColor = new Color(0, 0, 0, 0);
        m_DeltaColor = new Color(0, 0, 0, 0);
        m_FadeGUIDepth = -1000;

        // A single pixel is stretched over the screen, and its colour is the overlay.
        m_FadeTexture = new Texture2D(1, 1);
        m_BackgroundStyle.normal.background = m_FadeTexture;
        SetScreenOverlayColor(m_CurrentScreenOverlayColor);
    }

    private void Start()
    {
        if (MatchCameraColour)
            FillColour = Camera.main.backgroundColor;

        // With In set, the screen starts opaque and fades to clear. Otherwise it stays clear for
        // FadeOutWait seconds and then fades to opaque.
        if (In)
            FadeIn();
        else
            Invoke("FadeOut", FadeOutWait);
    }

    public void FadeIn()
    {
        SetScreenOverlayColor(FillColour);
        StartFade(new Color(FillColour.r, FillColour.g, FillColour.b, 0), FadeInDuration);
    }

    public void FadeOut()
    {
        SetScreenOverlayColor(new Color(FillColour.r, FillColour.g, FillColour.b, 0));
        StartFade(FillColour, FadeOutDuration);
    }

    void OnGUI()
    {
        // If the screen overlay colour is not the target, change it
        if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
        {
            // If the difference between them is very small, we just set it directly
            if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a) <
                Mathf.Abs(m_DeltaColor.a) * Time.deltaTime)
            {
                // Snapping to the target stops the last step from overshooting it. Only alpha is
                // compared.
                m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
                SetScreenOverlayColor(m_CurrentScreenOverlayColor);
                m_DeltaColor = new Color(0, 0, 0, 0);
            }
            else
            {
                // Otherwise, linearly interpolate it
                SetScreenOverlayColor(m_CurrentScreenOverlayColor +
                                      m_DeltaColor * Time.deltaTime);
            }
        }

        // If the texture's alpha is greater than 0, we need to display it
        if (m_CurrentScreenOverlayColor.a > 0)
        {
            GUI.depth = m_FadeGUIDepth;
            // The rect starts 10 px past the top-left corner and ends at the right and bottom
            // edges.
            GUI.Label(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), m_FadeTexture, m_BackgroundStyle);
        }
    }

    public void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
        m_CurrentScreenOverlayColor = newScreenOverlayColor;
        m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
        // Apply uploads the pixel. Without it, the label keeps drawing the old colour.
        m_FadeTexture.Apply();
    }

    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
        // If the duration is smaller or equal to 0 then apply the new screen overlay colour
        if (fadeDuration <= 0)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
        }
        else
        {
            // Otherwise set the target screen overlay colour and calculate delta colour
            m_TargetScreenOverlayColor = newScreenOverlayColor;
            // This is the change per second. Going from alpha 1 to 0 over 2 s gives -0.5 per
            // second, and OnGUI scales it by deltaTime.
            m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
        }
    }
}
