// Stands in for Unity Standard Assets' BlurOptimized image effect: a component that only exists.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }
}
