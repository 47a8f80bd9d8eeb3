// Stand-in for the Unity engine: audio clips (sample buffers) and audio sources (no sound device; the play position advances with frames).
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float[] m_Data;   // lengthSamples * channels, interleaved
        int m_Channels, m_Frequency;

        public int samples { get { return m_Data.Length / m_Channels; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public float length { get { return (float)samples / m_Frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Data = new float[lengthSamples * channels], m_Channels = channels, m_Frequency = frequency };
        }

        // Reads data.Length values from offsetSamples on, wrapping around the clip's end.
        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
                data[i] = m_Data[(offsetSamples * m_Channels + i) % m_Data.Length];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
                m_Data[(offsetSamples * m_Channels + i) % m_Data.Length] = data[i];
            return true;
        }

        internal float Sample(int index, int channel)
        {
            return index < 0 || index >= samples ? 0 : m_Data[index * m_Channels + channel];
        }

        // A RIFF WAV file (PCM 8/16-bit or 32-bit float) as a mono clip of its first channel; null when it has no data chunk.
        public static AudioClip LoadWav(byte[] b, string name)
        {
            int format = 1, ch = 1, rate = 44100, bits = 16, pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                pos += 8;
                if (id == "fmt ")
                {
                    format = BitConverter.ToInt16(b, pos);
                    ch = BitConverter.ToInt16(b, pos + 2);
                    rate = BitConverter.ToInt32(b, pos + 4);
                    bits = BitConverter.ToInt16(b, pos + 14);
                }
                else if (id == "data")
                {
                    int step = ch * bits / 8, n = Math.Min(size, b.Length - pos) / step;
                    AudioClip clip = Create(name, n, 1, rate, false);
                    for (int i = 0, p = pos; i < n; i++, p += step)
                        clip.m_Data[i] = bits == 8 ? (b[p] - 128) / 128f : bits == 16 ? BitConverter.ToInt16(b, p) / 32768f
                            : format == 3 ? BitConverter.ToSingle(b, p) : BitConverter.ToInt32(b, p) / 2147483648f;
                    return clip;
                }
                pos += size + (size & 1);
            }
            return null;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing;
        float m_Time;
        (AudioClip clip, float time)[] m_OneShots = new (AudioClip, float)[0];   // replaced rather than changed, so copies made by Instantiate keep their own

        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }

        // Changing the clip stops what the source plays.
        public AudioClip clip
        {
            get { return m_Clip; }
            set { Stop(); m_Clip = value; }
        }

        public bool isPlaying { get { return m_Playing && m_Clip; } }
        public float time { get { return m_Time; } }

        public void Play()
        {
            m_Playing = m_Clip;
            m_Time = 0;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0;
            m_OneShots = new (AudioClip, float)[0];
        }

        // Plays the clip once alongside the main clip.
        public void PlayOneShot(AudioClip clip)
        {
            m_OneShots = m_OneShots.Append((clip, 0f)).ToArray();
        }

        // The samples that play now: the last samples.Length before each play position, mixed; zeros when silent.
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples);
            if (mute)
                return;
            if (isPlaying)
                Mix(samples, m_Clip, m_Time, channel);
            foreach (var shot in m_OneShots)
                Mix(samples, shot.clip, shot.time, channel);
        }

        static void Mix(float[] samples, AudioClip clip, float time, int channel)
        {
            int end = (int)(time * clip.frequency), ch = Math.Min(channel, clip.channels - 1);
            for (int i = 0; i < samples.Length; i++)
                samples[i] += clip.Sample(end - samples.Length + i, ch);
        }

        internal override void EngineTick()
        {
            float step = Time.deltaTime * pitch;
            if (isPlaying)
            {
                m_Time += step;
                if (m_Time + 0.0001f >= m_Clip.length)   // float steps of 1/60 leave a crumb
                {
                    if (loop)
                        m_Time = Math.Max(0, m_Time - m_Clip.length);
                    else
                    {
                        m_Playing = false;
                        m_Time = 0;
                    }
                }
            }
            if (m_OneShots.Length > 0)
                m_OneShots = m_OneShots.Select(s => (s.clip, time: s.time + step)).Where(s => s.clip && s.time < s.clip.length).ToArray();
        }
    }
}
