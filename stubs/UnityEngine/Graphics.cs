// Stand-in for the engine's graphics data: textures with their pixels, sprites, materials, renderers and cameras.
// The renderer itself is not rebuilt: Graphics and RenderTexture only compile.
using System;
using StbImageSharp;

namespace UnityEngine {
    public enum FilterMode { Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32 }

    public class Texture : Object {
        public virtual int width => 0;
        public virtual int height => 0;
        public FilterMode filterMode;
        public int anisoLevel;
    }

    public class Texture2D : Texture {
        int w, h;
        Color32[] pixels;

        public Texture2D(int width, int height) {
            w = width;
            h = height;
            pixels = new Color32[w * h];
        }

        public override int width => w;
        public override int height => h;

        // Rows run from the bottom up, as in the engine.
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors) => pixels = (Color32[])colors.Clone();

        public void SetPixel(int x, int y, Color color) {
            if (x >= 0 && x < w && y >= 0 && y < h) pixels[y * w + x] = color;
        }

        public void Apply() { }

        /// <summary>Decodes a PNG or JPEG file's bytes into this texture.</summary>
        public bool LoadImage(byte[] data) {
            ImageResult image;
            try {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            } catch (Exception) {
                return false;
            }
            w = image.Width;
            h = image.Height;
            pixels = new Color32[w * h];
            for (int y = 0; y < h; y++) {
                for (int x = 0; x < w; x++) {
                    int i = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) => throw new NotSupportedException("no renderer");
    }

    public class RenderTexture : Texture {
        public static RenderTexture active;
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => throw new NotSupportedException("no renderer");
        public static void ReleaseTemporary(RenderTexture temp) => throw new NotSupportedException("no renderer");
    }

    public static class Graphics {
        public static void Blit(Texture source, RenderTexture dest) => throw new NotSupportedException("no renderer");
        public static void DrawTexture(Rect screenRect, Texture texture) => throw new NotSupportedException("no renderer");
    }

    public class Sprite : Object {
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public class Material {
        public Texture mainTexture;
    }

    public class Renderer : Component {
        public Material material = new Material();
    }

    /// <summary>A camera whose screen points are world points: one unit a pixel, looking down the z axis.</summary>
    public class Camera : Behaviour {
        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, new Vector3(0, 0, 1));
    }
}
