// Stand-in for TextMeshPro (TMPro): text components that keep their state.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Vector4 margin { get; set; }
        public Material fontMaterial { get; set; } = new Material();
        public Material fontSharedMaterial { get; set; }
        public void UpdateMeshPadding() { }
    }

    public static class ShaderUtilities
    {
        public static int ID_UnderlayColor = 1;
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Keeps its text; typing is setting text.</summary>
    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
