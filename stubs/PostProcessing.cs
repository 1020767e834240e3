// Stand-in for the post-processing stack's profile (UnityEngine.PostProcessing): not the package;
// a profile holds which effects are on and the motion blur settings, and renders nothing.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingModel
    {
        public bool enabled = true;
    }

    public class MotionBlurModel : PostProcessingModel
    {
        public struct Settings
        {
            public float frameBlending;
        }

        public Settings settings { get; set; }
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public PostProcessingModel ambientOcclusion = new PostProcessingModel();
        public PostProcessingModel depthOfField = new PostProcessingModel();
        public PostProcessingModel antialiasing = new PostProcessingModel();
        public PostProcessingModel colorGrading = new PostProcessingModel();
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
