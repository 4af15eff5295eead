// Stand-in for TextMesh Pro's TextMeshProUGUI: a UI text that holds its string (colour comes from Graphic).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        [SerializeField] string m_text = "";

        public string text { get => m_text; set => m_text = value ?? ""; }
    }
}
