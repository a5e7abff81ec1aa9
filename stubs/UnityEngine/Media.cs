// Stand-in for the Unity engine (not Unity): textures, sprites, WWW over real HTTP, resources,
// renderers, cameras and audio (play state only), and Android's Java objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Object
    {
        private Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public int width { get; }
        public int height { get; }

        /// <summary>There is no renderer: the screen read is blank (black).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                    pixels[y * width + x] = new Color32(0, 0, 0, 255);
        }

        /// <summary>
        /// This does nothing, since there is no GPU copy to update. Unity uploads the pixels here.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        z.Write(new[] { c.r, c.g, c.b, c.a });
                    }
                }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length));
            png.Write(typed);
            png.Write(BigEndian((int)Crc32.HashToUInt32(typed)));
        }

        /// <summary>A texture of the size a PNG's header gives; other data gives Unity's 8x8 texture.</summary>
        internal static Texture2D FromPng(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return new Texture2D(8, 8);
            int Read(int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
            // Only the size is taken from the header, and the pixels stay blank. Unity decodes the
            // image's actual pixels.
            return new Texture2D(Read(16), Read(20));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    /// <summary>A real HTTP GET in the background; coroutines that yield it wait until it is done.</summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task task;
        private byte[] data = new byte[0];
        private string failure;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
            });
        }

        public string url { get; }
        public bool isDone => task.IsCompleted;
        public string error => isDone ? failure : null;
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data);
        public Texture2D texture => Texture2D.FromPng(data);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json beside the program as a TextAsset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only TextAsset loads, and only from .json files; every other type gives null. Unity
            // loads any asset type from a Resources folder and reads text from several file
            // extensions.
            return typeof(T) == typeof(TextAsset) && File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name + " (Instance)"; }
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        private Material current;
        private bool instanced;

        /// <summary>As in Unity, the first read makes the renderer's own copy of its shared material.</summary>
        public Material material
        {
            get
            {
                if (!instanced && current != null) current = new Material(current);
                instanced = true;
                return current;
            }
            set { current = value; instanced = true; }
        }

        public Material sharedMaterial
        {
            get { return current; }
            set { current = value; instanced = false; }
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, because no sound actually plays. In Unity it turns
        /// false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Android's Java objects: an intent keeps what is set on it, and startActivity prints it.</summary>
    public class AndroidJavaObject
    {
        private readonly string className;
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        private string action, type, value;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "setAction") action = (string)args[0];
            else if (methodName == "setType") type = (string)args[0];
            else if (methodName == "putExtra") extras[(string)args[0]] = args[1];
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
            {
                AndroidJavaObject intent = (AndroidJavaObject)args[0];
                Console.WriteLine("startActivity: action=" + intent.action + " type=" + intent.type);
                foreach (KeyValuePair<string, object> extra in intent.extras) Console.WriteLine("  " + extra.Key + "=" + extra.Value);
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            string[] parts = fieldName.Split(new[] { '_' }, 2);
            // Names other than currentActivity are turned into text rather than read from Java.
            // For example, ACTION_SEND becomes android.intent.action.SEND.
            return (T)(object)("android.intent." + parts[0].ToLowerInvariant() + "." + parts[1]);
        }

        public T CallStatic<T>(string methodName, params object[] args) =>
            (T)(object)new AndroidJavaObject(className) { value = Convert.ToString(args[0]) };

        public override string ToString() => value ?? className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
