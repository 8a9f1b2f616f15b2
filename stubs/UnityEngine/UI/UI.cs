// Stand-in for the game engine's UI module (not this project's code): the state the scripts set;
// nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public bool raycastTarget = true;
        public Material material;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Moves content by the raw delta; Unity also applies the viewport, enabled axes and
        /// movement bounds.
        /// </summary>
        public void OnDrag(PointerEventData eventData) => content.localPosition += new Vector3(eventData.delta.x, eventData.delta.y);

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
