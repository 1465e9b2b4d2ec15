// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI): a drawable UI element that holds its
// colour (white at first); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color colorValue = Color.white;

        public Color color
        {
            get { return this.colorValue; }
            set { this.colorValue = value; }
        }

        public RectTransform rectTransform
        {
            get { return this.transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
