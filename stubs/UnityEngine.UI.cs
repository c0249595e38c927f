// Stand-in for Unity's UI components (UnityEngine.UI): graphics with a colour, text, images,
// buttons that can be turned off and a slider, as far as the game's scripts use them. Nothing is
// drawn; the host reads them to print the screen as text.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public class Image : MaskableGraphic
    {
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        private float m_value;

        /// <summary>
        /// Kept between 0 and 1.
        /// </summary>
        public float value
        {
            get { return m_value; }
            set { m_value = Mathf.Clamp01(value); }
        }
    }
}
