// Stand-in for the Unity engine: renderers, materials, textures, camera feeds and particle systems (nothing is drawn; the values are kept).
using System.IO.Compression;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        internal Material()
        {
            name = "Default-Material";
        }

        /// <summary>
        /// Unity's copy constructor carries over the shader and every property, but here only name,
        /// color and mainTexture are copied.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = { new Material() };
        bool m_Instanced;

        // Like Unity, the first access gives this renderer its own copies of its shared materials.
        public Material material
        {
            get { return materials[0]; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Materials = Array.ConvertAll(m_Materials, m => new Material(m) { name = m.name + " (Instance)" });
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        static Texture2D s_White;
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// Unlike Unity, textureFormat and mipChain are ignored. Pixels are kept as Color values
        /// whatever the format is, so no precision is lost as it would be in Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4);
                    Array.Fill(s_White.m_Pixels, Color.white);
                }
                return s_White;
            }
        }

        // Reads the screen, which is blank (black), into the texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                    m_Pixels[y * width + x] = Color.black;
        }

        // Uploads to the graphics card in Unity; nothing to do here.
        public void Apply()
        {
        }

        // An 8-bit RGBA PNG of the pixels (rows stored bottom-up as in Unity).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color c = m_Pixels[y * width + x];
                        foreach (float v in new[] { c.r, c.g, c.b, c.a })
                            z.WriteByte((byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255));
                    }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 6;
            PngChunk(png, "IHDR", header);
            PngChunk(png, "IDAT", raw.ToArray());
            PngChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PngChunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length], word = new byte[4];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
            s.Write(word);
            s.Write(body);
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(word, ~crc);
            s.Write(word);
        }

        static void ResetStatics()
        {
            s_White = null;
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // A phone camera feed: one rear ("Camera 0") and one front ("Camera 1") device, 1280 x 720.
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice { name = "Camera 0" }, new WebCamDevice { name = "Camera 1", isFrontFacing = true } }; }
        }

        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Width and height are fixed at 1280 x 720 from construction, while Unity reports 16 x 16
        /// until the camera has delivered its first frame.
        /// </summary>
        public WebCamTexture(string deviceName)
        {
            this.deviceName = deviceName;
            width = 1280;
            height = 720;
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        // Plays until stopped (Unity's default system loops), with the child systems when asked.
        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                    child.isPlaying = true;
        }
    }
}
