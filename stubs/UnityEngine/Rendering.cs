// Stand-in for the Unity engine's rendering, sound and animation parts. Nothing is drawn: the
// camera's Render fills its target with the background colour, and a Texture2D encodes its pixels
// as a real PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps just the state that rendering, sound and animation calls set or read, without drawing
    /// or playback. The renderer copies its first material on first read, and texture pixels live
    /// in plain Color arrays.
    /// </summary>
    public class Sprite : Object { }

    public class ScriptableObject : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material() { }
        public Material(Material source) { name = source.name; mainTextureOffset = source.mainTextureOffset; }

        public void SetTextureOffset(string property, Vector2 offset)
        {
            // Offsets for any property other than _MainTex are dropped, whereas Unity stores an
            // offset for any named texture property.
            if (property == "_MainTex")
            {
                mainTextureOffset = offset;
            }
        }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[1];
        bool ownsFirst;

        /// <summary>
        /// The getter copies the array but shares each material, unlike Unity, where reading
        /// materials gives the renderer its own copy of every material.
        /// </summary>
        public Material[] materials { get { return shared.ToArray(); } set { shared = value.ToArray(); ownsFirst = false; } }

        /// <summary>Reading it gives the renderer its own copy of the assigned material, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!ownsFirst && shared[0] != null)
                {
                    shared[0] = new Material(shared[0]);
                    ownsFirst = true;
                }
                return shared[0];
            }
            set
            {
                shared[0] = value;
                ownsFirst = false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        float rate;

        public EmissionModule emission => new EmissionModule { system = this };

        /// <summary>Writes through to its system, as the engine's modules do.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get { return system.rate; } set { system.rate = value; } }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class Animation : Behaviour
    {
        /// <summary>The name of the clip last played.</summary>
        public string playing;

        /// <summary>
        /// Any clip name succeeds here, whereas Unity returns false when the clip cannot be played.
        /// </summary>
        public bool Play(string clip)
        {
            playing = clip;
            return true;
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.white;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>A 1080×1920 portrait screen.</summary>
        public float aspect => 1080f / 1920f;

        public void Render()
        {
            if (targetTexture != null)
            {
                Array.Fill(targetTexture.pixels, backgroundColor);
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        internal Color[] pixels;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    pixels[(destY + y) * width + destX + x] = RenderTexture.active.pixels[((int)source.y + y) * RenderTexture.active.width + (int)source.x + x];
                }
            }
        }

        public void Apply() { }

        /// <summary>An 8-bit RGBA PNG of the pixels.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[y * width + x];
                    raw.Write(new[] { c.r, c.g, c.b, c.a }.Select(v => (byte)Math.Round(Mathf.Clamp(v, 0, 1) * 255)).ToArray());
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var word = new byte[4];
            BigEndian(word, 0, (uint)data.Length);
            png.Write(word);
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BigEndian(word, 0, ~crc);
            png.Write(word);
        }

        static void BigEndian(byte[] into, int at, uint value)
        {
            for (int i = 0; i < 4; i++)
            {
                into[at + i] = (byte)(value >> (24 - 8 * i));
            }
        }
    }

    public static class GL
    {
        /// <summary>
        /// Does nothing, unlike Unity, which clears the active render target.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}

namespace UnityEngine.AI
{
    /// <summary>No navigation mesh: each frame the host walks it straight toward its destination at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;
    }
}
