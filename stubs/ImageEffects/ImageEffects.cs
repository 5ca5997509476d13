// Stand-in for Unity's Standard Assets image effects: nothing is rendered; each keeps the value
// that the game sets on it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public float maxBlurSize;
    }

    public class ScreenOverlay : MonoBehaviour
    {
        public float intensity;
    }
}
