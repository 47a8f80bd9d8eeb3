// Stand-in for the Unity engine: the microphone (one device, hearing what the host feeds it, in real time as frames pass).
namespace UnityEngine
{
    public static class Microphone
    {
        const string k_Device = "Built-in Microphone";
        static readonly Queue<float> s_Heard = new Queue<float>();
        static AudioClip s_Clip;
        static bool s_Loop, s_Recording;
        static int s_Head, s_Due;   // s_Due: frequency units owed below one sample per 60, so 10000 Hz gives exactly 10000 samples per 60 frames

        public static string[] devices { get { return new[] { k_Device }; } }

        // Host side: what the microphone hears next, taken while it records; silence after it runs out.
        public static void Feed(float[] samples)
        {
            foreach (float s in samples)
                s_Heard.Enqueue(s);
        }

        // A new clip of lengthSec seconds recorded from its start; a looping recording wraps, another stops at the end.
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_Clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            s_Loop = loop;
            s_Recording = true;
            s_Head = 0;
            s_Due = 0;
            return s_Clip;
        }

        public static void End(string deviceName)
        {
            s_Recording = false;
        }

        public static bool IsRecording(string deviceName)
        {
            return s_Recording;
        }

        // The write head in the recording clip (0 when not recording).
        public static int GetPosition(string deviceName)
        {
            return s_Recording ? s_Head : 0;
        }

        // Both 0: the device takes any frequency.
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
        {
            minFreq = 0;
            maxFreq = 0;
        }

        static void EngineTick()
        {
            if (!s_Recording)
                return;
            s_Due += s_Clip.frequency;
            int n = s_Due / 60;
            s_Due %= 60;
            for (int i = 0; i < n && s_Recording; i++)
            {
                s_Clip.m_Data[s_Head++] = s_Heard.Count > 0 ? s_Heard.Dequeue() : 0;
                if (s_Head == s_Clip.samples)
                {
                    s_Head = 0;
                    s_Recording = s_Loop;
                }
            }
        }

        static void ResetStatics()
        {
            s_Heard.Clear();
            s_Clip = null;
            s_Recording = false;
            s_Head = 0;
            s_Due = 0;
        }
    }
}
