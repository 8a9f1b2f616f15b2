/// <summary>
/// The directions of pointer movement that may start a drag.
/// </summary>
public enum DragTriggerDir
{
    None,
    Horizontal,
    Vertical,
    Both
}
