// Stand-in for the engine's UI components: texts, images, buttons, input fields, sliders and scroll views.
namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic {
        public Sprite sprite;

        /// <summary>Sizes the image to its sprite's pixels.</summary>
        public void SetNativeSize() {
            if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : Graphic {
        public Texture texture;
    }

    public class Button : Behaviour {
        public Image image => GetComponent<Image>();
    }

    public class InputField : Behaviour {
        public string text = "";
    }

    public class Slider : Behaviour {
        public float value;
    }

    public class ScrollRect : Behaviour {
        public bool horizontal, vertical;
    }
}
