// Stands in for UnityEngine.ParticleSystem: no particles; settings are kept.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        int m_maxParticles = 1000;

        public struct MainModule
        {
            internal ParticleSystem m_system;
            public int maxParticles { get => m_system.m_maxParticles; set => m_system.m_maxParticles = value; }
        }

        public MainModule main => new MainModule { m_system = this };
        public bool isPlaying => false;
        /// <summary>
        /// Play emits nothing here, so isPlaying and IsAlive stay false, unlike Unity.
        /// </summary>
        public void Play() { }
        public bool IsAlive(bool withChildren) => false;
    }
}
