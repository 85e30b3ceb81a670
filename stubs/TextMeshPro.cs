// Stands in for TextMeshPro's text, which cannot be had here; it is no part of the game.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public Color color = Color.white;
    }
}
