// Stands in for Unity's rendering types (cameras, renderers, materials, textures, meshes, fonts): they only hold values.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// This takes the first object tagged MainCamera and its Camera, which can be null; Unity
        /// looks for an enabled Camera with that tag.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public int cullingMask { get; set; } = -1;
        /// <summary>
        /// All four conversions give the zero vector, where Unity projects through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => default;
        public Vector3 WorldToScreenPoint(Vector3 position) => default;
        public Vector3 ViewportToWorldPoint(Vector3 position) => default;
        public Vector3 WorldToViewportPoint(Vector3 position) => default;
        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
    }

    public class Renderer : Component
    {
        Material m_material;
        Material[] m_materials;
        public bool enabled { get; set; } = true;
        public Bounds bounds { get; set; }
        public Material material { get => m_material ??= new Material(); set => m_material = value; }
        public Material[] materials { get => m_materials ??= new[] { material }; set => m_materials = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }

    public class Material : Object
    {
        internal Material() { }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public int renderQueue { get; set; } = 2000;
        /// <summary>
        /// Values set here are dropped, so SetColor does not change color as it does in Unity.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetColor(string name, Color value) { }
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        static readonly byte[] s_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYGAAAAAEAAH2FzhVAAAAAElFTkSuQmCC");
        public Texture2D(int width, int height) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// This returns the same fixed image whatever the texture holds; Unity encodes the
        /// texture's own pixels.
        /// </summary>
        public byte[] EncodeToPNG() => (byte[])s_png.Clone();
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public void RecalculateNormals() { }
    }

    public class Font : Object { }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
    }
}
