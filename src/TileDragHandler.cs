/*
 * Drags a tile with the pointer across the drag plane. When the drag ends, the tile's position
 * decides where it goes: inside the shown board's rect it becomes the tile control's current tile
 * and the confirm button is updated, otherwise it returns to its container.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a tile on the drag plane; dropped on the shown board it becomes the current tile,
/// anywhere else it goes back into its container.
/// </summary>
public class TileDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static bool DraggingAllowed;
    public bool dragable;
    bool dragging;

    public void SetDragable(bool dragable) => this.dragable = dragable;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Whether to drag is decided once, at the start; if the tile or the static switch forbids
        // it, the later drag events do nothing.
        dragging = dragable && DraggingAllowed;
        if (dragging)
            transform.SetParent(MainGameScreenManager.Instance.DragPlane);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (dragging)
            transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging)
            return;
        dragging = false;
        TileGO tile = GetComponent<TileGO>();
        Vector3[] corners = new Vector3[4];
        MainGameScreenManager.Instance.Board.GetComponent<RectTransform>().GetWorldCorners(corners);
        // World corners 0 and 2 are the bottom-left and top-right corners. For a board spanning
        // 300 to 700 and 200 to 600, a drop at (500, 400) falls inside it.
        if (new Rect(corners[0], corners[2] - corners[0]).Contains(transform.position))
        {
            // The tile stays on the floating plane as the current tile until the tile control puts
            // it back.
            transform.SetParent(MainGameScreenManager.Instance.FloatingBoardPlane);
            TileControlManager.Instance.CurrentTile = tile;
            TileControlManager.Instance.UpdateCanConfirm();
        }
        else
            tile.container.GetComponent<TileContainer>().Add(tile);
    }
}
