// Stand-in for TextMesh Pro (TMPro): the text components keep their text and font size. The project's
// own TMPro enums and structs stay in src/TMPro.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// What both text components share; a Graphic, so it has a color.
    /// </summary>
    public abstract class TMP_Text : Graphic
    {
        [SerializeField]
        protected string m_text = string.Empty;
        [SerializeField]
        protected float m_fontSize = 36f;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }
    }

    /// <summary>
    /// A text on a UI canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// A text in the world, drawn by a mesh renderer.
    /// </summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
