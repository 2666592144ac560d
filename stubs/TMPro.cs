// Stand-in for TextMesh Pro, Unity's text plug-in, which can't be had here: the text is kept, not drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
