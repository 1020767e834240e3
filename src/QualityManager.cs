/*
 * If CustomQuality is 1, applies the saved quality level. Then it toggles effects in the shared
 * post-processing profile by level: above 3 turns motion blur on; below 3 turns off motion blur,
 * ambient occlusion and depth of field; below 2 also turns off antialiasing and colour grading.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class QualityManager : MonoBehaviour 
{
    [SerializeField]
    private PostProcessingProfile postProcessingProfile;

    private void Start()
    {
        if (PlayerPrefs.GetInt("CustomQuality") == 1)
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QualityLevel"), true);
        }

        int current = QualitySettings.GetQualityLevel();
        // At exactly level 3, every effect keeps whatever state the profile already has.
        if (current > 3)
        {
            // MOTION BLUR
            postProcessingProfile.motionBlur.enabled = true;
        }

        if (current < 3)
        {
            // MOTION BLUR
            postProcessingProfile.motionBlur.enabled = false;

            // AMBIENT OCCLUSION
            postProcessingProfile.ambientOcclusion.enabled = false;

            // DEPTH OF FIELD
            postProcessingProfile.depthOfField.enabled = false;
        }

        if (current < 2)
        {
            // ANTIALIAS
            postProcessingProfile.antialiasing.enabled = false;

            // COLOUR GRADING (potential too hard on mobile)
            postProcessingProfile.colorGrading.enabled = false;
        }
    }
}
