// Stand-in for the Unity engine's ParticleSystem: emits nothing; it keeps whether it is playing
// and, when asked, passes Play/Stop on to the particle systems below it.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private int m_ClearCount;

        public void Play()
        {
            Play(true);
        }

        /// <summary>Starts this system and, with withChildren, every particle system below it.</summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = false;
            }
        }

        /// <summary>Removes the particles already emitted; playing goes on.</summary>
        public void Clear()
        {
            m_ClearCount++;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            if (!withChildren)
            {
                return new ParticleSystem[] { this };
            }
            return gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }
    }
}
