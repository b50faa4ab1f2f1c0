// Stand-in for the Unity engine: cameras, textures, sprites, animation, UI and sound keep what the game sets.
using StbImageSharp;

namespace UnityEngine
{
    public class Camera : Component
    {
        public RenderTexture targetTexture;

        public static Camera main => Engine.objects.Find(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        // Nothing is held.
        public void Release() { }
    }

    public class Texture2D : Texture
    {
        byte[] rgba;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            rgba = new byte[width * height * 4];
        }

        // Decodes a PNG, taking its size.
        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            (width, height, rgba) = (image.Width, image.Height, image.Data);
            // This returns true whenever decoding returns, whereas Unity returns false for data it
            // cannot read.
            return true;
        }

        // y = 0 is the image's bottom row.
        public Color GetPixel(int x, int y)
        {
            int i = ((height - 1 - y) * width + x) * 4;
            return new Color(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;

        /// <summary>
        /// This prints a line instead of playing sound, and pitch is never read, unlike Unity.
        /// </summary>
        public void Play() => Console.WriteLine("Playing " + clip.name);
    }

    public static class Resources
    {
        // One asset per file under Resources/path beside the program, named by the file's name.
        public static T[] LoadAll<T>(string path) where T : Object, new() =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).Order().Select(file =>
            {
                var asset = new T { name = Path.GetFileNameWithoutExtension(file) };
                // A clip is a plain WAV: its data bytes over its bytes a second.
                if (asset is AudioClip clip)
                {
                    byte[] wav = File.ReadAllBytes(file);
                    clip.length = (wav.Length - 44f) / BitConverter.ToInt32(wav, 28);
                }
                return asset;
            }).ToArray();
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
