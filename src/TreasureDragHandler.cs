/*
 * Lets the player drag a treasure token out of its counter slot and drop it on the board, the bag
 * or another token slot. OnBeginDrag only arms a drag and claims the shared static DraggedObject.
 * OnDrag waits until the pointer passes a trigger distance along an allowed axis, then
 * StartDragging moves the token to the drag plane, and later OnDrag calls make it follow the
 * pointer and pick a drop target. OnEndDrag acts on that target, and every path past its
 * trigger-distance checks ends by putting the token back in its slot and clearing DraggedObject.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using garvoVo.Logic.INS.Model;
using garvoVo.Logic.INS;

public class TreasureDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{

	/// <summary>
	/// Drop zones; the last four follow token slot order, so token index i maps to Berry + i in
	/// OnDrag and back to a treasure type in OnEndDrag.
	/// </summary>
	public enum Target {None, Board, Bag, Berry, Nut, Mushroom, Feather}

	public TreasureType Type;
	/// <summary>
	/// Which axes may start a drag; with None, OnDrag never leaves TriggerDist, so the token never
	/// moves.
	/// </summary>
	public DragTriggerDir DragTriggerDir = DragTriggerDir.None;
	/// <summary>
	/// Pointer position at OnBeginDrag, compared in OnDrag against the trigger distance.
	/// </summary>
	Vector3 startMousePosition;

    [HideInInspector]
    public DragState DragState;

    /// <summary>
    /// Global switch shared by all tokens; while false, drag gestures are passed on to an enclosing
    /// ScrollRect instead.
    /// </summary>
    public static bool DraggingAllowed = false;

	/// <summary>
	/// The single token that owns the current drag; other tokens forward or ignore drag events
	/// while it is set.
	/// </summary>
	public static TreasureDragHandler DraggedObject;

	Target target;
	/// <summary>
	/// Offset in board-local space, converted through the board transform in OnDrag so the token
	/// sits shifted from the pointer instead of under it.
	/// </summary>
	Vector3 touchOffset = new Vector3 (0, 60, 0);
	public bool dragable;
    /// <summary>
    /// Tile handler that mirrors NUT drags while the NUT overlay is off; replaced by a newly
    /// spawned tile after each drop on the board.
    /// </summary>
    public TileDragHandler squirrelDragHandler;

	/// <summary>
	/// Set in StartDragging for BERRY or NUT drags; while true the feather overlay is shown and
	/// pulses until OnEndDrag.
	/// </summary>
	bool disablesFeather;
	GoTween disablesFeatherTween;
	
	public void OnBeginDrag (PointerEventData eventData)
    {
        // When this token cannot be dragged, the gesture goes to an enclosing ScrollRect so the
        // list still scrolls.
        if(!dragable || !DraggingAllowed)
        {
            if(transform.gameObject.GetComponentInParent<ScrollRect>())
            {
                transform.gameObject.GetComponentInParent<ScrollRect>().SendMessage("OnBeginDrag", eventData);
            }
			return;
		}
        //do not interfere dragging of a different tile
		if (DraggedObject != null && DraggedObject.DragState != DragState.Waiting) {
			return;
		}
        //MainPanel is down!
        if (MainGameScreenManager.Instance.BlockDragDrop) {
			return;
		}
        //Squirrel dragging if visible
        if (squirrelDragHandler && !TreasureCounterManager.Instance.ForbiddenOverlays[(int)TreasureType.NUT].activeSelf)
        {
            squirrelDragHandler.OnBeginDrag(eventData);
        }

        // Only arm the drag here; the token starts moving once OnDrag sees the trigger distance.
        startMousePosition = Input.mousePosition;
		DragState = DragState.TriggerDist;
		DraggedObject = this;

        if (DragTriggerDir == DragTriggerDir.None)
        {
            return;
        }
        // Clear any drop zone left over from an earlier drag.
        target = Target.None;
    }

	public void OnDrag (PointerEventData eventData)
    {
		//only drag current
		if (DraggedObject != this){
			if(transform.gameObject.GetComponentInParent<ScrollRect>()){
				transform.gameObject.GetComponentInParent<ScrollRect>().SendMessage("OnDrag", eventData);
			}
			return;
		}

        //Squirrel dragging if visible
        if (squirrelDragHandler && !TreasureCounterManager.Instance.ForbiddenOverlays[(int)TreasureType.NUT].activeSelf)
        {
            squirrelDragHandler.OnDrag(eventData);
        }

        // Example: with a trigger distance of 30 and a Horizontal handler, a 35 px sideways move
        // starts dragging; the vertical test runs only while the horizontal move is under the
        // threshold.
        if (DragState == DragState.TriggerDist) { 
			Vector3 drag = Input.mousePosition - startMousePosition;
			if (Math.Abs (drag.x) >= ParameterHolder.Instance.DragTriggerDist) {
				if (DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Horizontal) {
					StartDragging ();
					DragState = DragState.Dragging;
				}
			} else if (Math.Abs (drag.y) >= ParameterHolder.Instance.DragTriggerDist) {
				if (DragTriggerDir == DragTriggerDir.Both || DragTriggerDir == DragTriggerDir.Vertical) {
					StartDragging ();
					DragState = DragState.Dragging;
				}
			}
			// Return even after starting, so the token first moves on the next OnDrag call.
			return;
		}

        if (DragState == DragState.Dragging)
        {
            Canvas canvas = zfTransitionQueueManager._.GetComponent<Canvas>();
			Vector3 mousePos;
			// In ScreenSpaceCamera mode the pointer is projected onto the canvas plane so it
			// shares world space with the rects tested below; otherwise screen pixels are used as
			// they are.
			if (canvas.renderMode == RenderMode.ScreenSpaceCamera) {
				mousePos = Input.mousePosition;
				mousePos.z = canvas.planeDistance;
				mousePos = Camera.main.ScreenToWorldPoint(mousePos);
			} else {
				mousePos = Input.mousePosition;
			}
			mousePos += MainGameScreenManager.Instance.Board.transform.TransformVector(touchOffset);

            // Recomputed on every drag event; later checks override earlier ones, so a token slot
            // wins over the board or bag where they overlap.
            target = Target.None;
            Vector3[] rect = new Vector3[4];
            if (Type == TreasureType.NUT) {
				MainGameScreenManager.Instance.Board.GetComponent<RectTransform> ().GetWorldCorners (rect);
				// World corners 0 and 2 are bottom-left and top-right, giving the rect as origin
				// plus size.
				Rect boardRect = new Rect (rect [0], rect [2] - rect [0]);
                if (boardRect.Contains(mousePos))
                {
                    target = Target.Board;
                    // Over the board the tile image replaces the token image, and moving off swaps
                    // them back.
                    if (!TreasureCounterManager.Instance.ForbiddenOverlays[(int)TreasureType.NUT].activeSelf)
                    {
                        transform.parent.GetComponentInChildren<Image>().enabled = false;
                        if (squirrelDragHandler)
                        {
                            squirrelDragHandler.transform.parent.GetComponentInChildren<Image>().enabled = true;
                        }
                    }
                }
                else if (!TreasureCounterManager.Instance.ForbiddenOverlays[(int)TreasureType.NUT].activeSelf)
                {
                    transform.parent.GetComponentInChildren<Image>().enabled = true;
                    if (squirrelDragHandler)
                    {
                        squirrelDragHandler.transform.parent.GetComponentInChildren<Image>().enabled = false;
                    }
                }

            }
            if (Type == TreasureType.BERRY) {
				MainGameScreenManager.Instance.Bag.GetComponent<RectTransform> ().GetWorldCorners (rect);
				Rect bagRect = new Rect (rect [0], rect [2] - rect [0]);
                if (bagRect.Contains(mousePos))
                {
                    target = Target.Bag;
                }

            }
			for (int i = 0; i < TreasureCounterManager.Instance.Tokens.Length; i++) {
				TreasureCounterManager.Instance.Tokens [i].GetComponent<RectTransform> ().GetWorldCorners(rect);
				Rect tokenRect = new Rect (rect [0], rect [2] - rect [0]);
                if (tokenRect.Contains(mousePos))
                {
                    target = Target.Berry + i;
                }
            }


			// The parent is moved because it holds the token image and is what gets reparented and
			// reset.
			transform.parent.position = mousePos;

		}

    }

	void StartDragging() {
        //only drag current
        if (DraggedObject != this){
            return;
        }

        // Read first; its Placed value decides below whether the feather overlay is shown.
        var game = GameHolderBase<Game, Player, Statistics>.Instance.GetCurrentGameData().Data;

        TutorialHelper.Instance.EventTriggered(TutorialHelper.EventType.TREASURE_BERRY_DRAG_START + (int)Type);
        // Blocks another drag of this token until resetInitialPosition re-enables it.
        DraggedObject.SetDragable(false);

        MainGameScreenManager.Instance.Bag.HideFullInfo();

        VisitorsManager.Instance.ResetSquirrelTimer();

		// The bag opens only when berries are not forbidden, matching the Bag check in OnEndDrag.
		if (Type == TreasureType.BERRY && !TreasureCounterManager.Instance.ForbiddenOverlays[(int)TreasureType.BERRY].activeSelf) {
			MainGameScreenManager.Instance.Bag.SetOpen (true);
		}
        if (Type == TreasureType.BERRY || Type == TreasureType.NUT)
        {
            disablesFeather = !TreasureCounterManager.Instance.ForbiddenOverlays[(int)TreasureType.FEATHER].activeSelf && game.Placed == 1;
        }
		if (disablesFeather) {
			TreasureCounterManager.Instance.ForbiddenOverlays [(int)TreasureType.FEATHER].SetActive (true);
			// Pulses the overlay back and forth with no iteration limit; OnEndDrag destroys the
			// tween and restores the scale.
			disablesFeatherTween = Go.to (TreasureCounterManager.Instance.ForbiddenOverlays [(int)TreasureType.FEATHER].transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig ().setEaseType (GoEaseType.QuadInOut).setIterations (-1, GoLoopType.PingPong).scale (1.2f));
		}
        // Reparent to the drag plane so the token draws over other UI while following the pointer.
        DraggedObject.transform.parent.SetParent (MainGameScreenManager.Instance.DragPlane);
		DraggedObject.transform.parent.GetComponentInChildren<Image> ().enabled = true;
    }
    public void OnEndDrag (PointerEventData eventData)
    {
		if (DraggedObject != this) {
			if(transform.gameObject.GetComponentInParent<ScrollRect>()){
				transform.gameObject.GetComponentInParent<ScrollRect>().SendMessage("OnEndDrag", eventData);
			}
            // Non-owners still reset their state so a stale TriggerDist does not linger.
            DragState = DragState.Waiting;
            return;
		}

        if (squirrelDragHandler && !TreasureCounterManager.Instance.ForbiddenOverlays[(int)TreasureType.NUT].activeSelf)
        {
            squirrelDragHandler.OnEndDrag(eventData);
        }
        if (DragTriggerDir == DragTriggerDir.None)
        {
            DragState = DragState.Waiting;
            return;
        }
        // Released before the trigger distance was reached: nothing moved, so only the state is
        // reset.
        if(DragState == DragState.TriggerDist)
        {
            DragState = DragState.Waiting;
            return;
        }

        // Returns the parent to its own token slot, hides its image and releases the shared drag
        // lock.
        Action resetInitialPosition = delegate {
            transform.parent.SetParent(TreasureCounterManager.Instance.Tokens[(int)Type]);
            transform.parent.localPosition = Vector3.zero;
            transform.parent.GetComponentInChildren<Image>().enabled = false;
            SetDragable(true);
            DraggedObject = null;
            DragState = DragState.Waiting;
        };
        if (DragState == DragState.Waiting) {
            resetInitialPosition();
            return;
        }

        // Undo the bag and feather effects of StartDragging before handling the drop.
        MainGameScreenManager.Instance.Bag.SetOpen (false);
		if (disablesFeatherTween != null) {
			disablesFeatherTween.destroy ();
			disablesFeatherTween = null;
			TreasureCounterManager.Instance.ForbiddenOverlays [(int)TreasureType.FEATHER].SetActive (false);
			TreasureCounterManager.Instance.ForbiddenOverlays [(int)TreasureType.FEATHER].transform.localScale = Vector3.one;
		}
        if (target == Target.None) {
            resetInitialPosition();
            return;
        }
        if (target == Target.Board) {
            //check if board tile is not banned
            if (!TreasureCounterManager.Instance.ForbiddenOverlays[(int)TreasureType.NUT].activeSelf)
            {
				// A drop on the board spawns a fresh tile under the NUT slot, which becomes the
				// new squirrelDragHandler for the next drag.
				GameObject go = TrashMan.spawn (Prefabholder._.GetTile(68));
				GameObject tileContainer = TrashMan.spawn(Prefabholder._.GetTileContainer());
				tileContainer.GetComponent<TileContainer>().Add(go.GetComponent<TileGO>());
                TileGO tgo = go.GetComponent<TileGO>();
				tgo.container = tileContainer.transform;
                tileContainer.transform.SetParent(TreasureCounterManager.Instance.Tokens[(int)TreasureType.NUT]);
				tileContainer.transform.localScale = Vector3.one;
                tileContainer.transform.localPosition = Vector3.zero;
				go.transform.GetComponentInChildren<Image>().enabled = false;
                squirrelDragHandler = go.GetComponentInChildren<TileDragHandler>();
                squirrelDragHandler.SetDragable(true);
            }
			resetInitialPosition ();
			return;
        }
        if (target == Target.Bag) {
			
			if (!TreasureCounterManager.Instance.ForbiddenOverlays [(int)TreasureType.BERRY].activeSelf) {
				// Dragging is switched off while the bag refill is requested.
				MainGameScreenManager.Instance.AllowDragging(false);
				// If a tile from the content area is in hand, it is placed back first and the
				// refill request waits until that finishes.
				if (TileControlManager.Instance.CurrentTile != null && TileControlManager.Instance.CurrentTile.container.IsChildOf(CommonPathManager.Instance.Content)) {
					TileControlManager.Instance.PlaceBack ().Done(() => {
						MessageManager.Instance.RequestRefillBag(MainGameScreenManager.Instance.PlayerInfos[0].PlayerId);
					});
				} else {
					MessageManager.Instance.RequestRefillBag(MainGameScreenManager.Instance.PlayerInfos[0].PlayerId);
				}
			}
			resetInitialPosition ();
			return;
        }

		//Trade offer or exchanging treasures
        if (Type == TreasureType.NUT)
        {
            // A NUT dropped on a token slot first returns any tile in hand.
            TileControlManager.Instance.PlaceBack();
            TileControlManager.Instance.UpdateCanConfirm();
        }
        var game = GameHolderBase<Game, Player, Statistics>.Instance.GetCurrentGameData().Data;
        // Outside the PLAYING phase a drop on a token slot only resets the token.
        if (game.GamePhase == GamePhase.PLAYING)
        {
            //check if player has enough treasures
            int[] playerTreasures = MainGameScreenManager.Instance.PlayerInfos[0].GetPlayer(game).Treasures;
            // Maps the token slot back to a treasure type by its offset from Target.Berry.
            var wanted = (TreasureType)((int)target - (int)Target.Berry);
            if (TutorialHelper.Instance.IsTreasureExchangeAllowed(Type, wanted))
            {
                // Trading toward a lower index needs one of this treasure; toward a higher index
                // it needs 2 to the power of the gap. Example: from index 1 to index 3 needs at
                // least 4.
                if (((int)wanted < (int)Type && playerTreasures[(int)Type] > 0) || ((int)wanted > (int)Type && playerTreasures[(int)Type] >= Math.Pow(2, (int)wanted - (int)Type)))
                {
                    TradeBoardManager.Instance.OfferTrade(Type, wanted);
                    resetInitialPosition();
                    return;
                }
            }
            // Reached when the tutorial forbids the exchange or the player has too few treasures;
            // the wanted token shakes instead.
            TreasureCounterManager.Instance.ShakeTreasures(wanted);
        }
        resetInitialPosition();
    }

	public void SetDragable(bool dragable){
		this.dragable = dragable;
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        // Pressing shows the bag's full info for this type; releasing or starting a drag hides it
        // again.
        MainGameScreenManager.Instance.Bag.ShowFullInfo((int)Type);
        // Any touch on a token resets the squirrel timer, as starting a drag does.
        VisitorsManager.Instance.ResetSquirrelTimer();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        MainGameScreenManager.Instance.Bag.HideFullInfo();
        VisitorsManager.Instance.ResetSquirrelTimer();
    }
}
