// Stand-in for the Unity engine: legacy Animation playing named clips for their length (no skeleton).
namespace UnityEngine
{
    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public sealed class AnimationClip : Object
    {
    }

    public sealed class Animation : Behaviour
    {
        string[] m_Queued = new string[0];
        float m_Left;

        // Host side: the name of the clip playing now, null when none plays.
        public string playingClip { get; private set; }

        public bool isPlaying { get { return playingClip != null; } }

        // Any name plays, for 1 second.
        public bool Play(string animation)
        {
            m_Queued = new string[0];
            Begin(animation);
            return true;
        }

        void Begin(string animation)
        {
            playingClip = animation;
            m_Left = 1;
        }

        public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            if (queue == QueueMode.PlayNow || !isPlaying)
                Play(animation);
            else
                m_Queued = m_Queued.Append(animation).ToArray();
        }

        public void Stop()
        {
            m_Queued = new string[0];
            playingClip = null;
        }

        internal override void EngineTick()
        {
            if (!isPlaying)
                return;
            m_Left -= Time.deltaTime;
            if (m_Left > 0.0001f)   // float steps of 1/60 leave a crumb
                return;
            if (m_Queued.Length > 0)
            {
                Begin(m_Queued[0]);
                m_Queued = m_Queued[1..];
            }
            else
                playingClip = null;
        }
    }
}
