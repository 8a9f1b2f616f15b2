/// <summary>
/// The stages of a drag: waiting, reaching the trigger distance, dragging.
/// </summary>
public enum DragState
{
    Waiting,
    TriggerDist,
    Dragging
}
