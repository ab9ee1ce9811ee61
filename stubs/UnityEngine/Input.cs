// Stands in for UnityEngine.Input (no keys, no touches), Touch, KeyCode and LayerMask.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Always reports no keys, touches or mouse movement, unlike Unity.
    /// </summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => false;
        public static Touch[] touches => new Touch[0];
        public static Vector3 mousePosition => Vector3.zero;
    }

    public struct LayerMask
    {
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "Fish", "FishLine", "FishTackle" };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(s_names, layerName);
    }
}
