/// <summary>
/// The tuning values of the game screen.
/// </summary>
public class ParameterHolder : zfMonoBehaviourSingleton<ParameterHolder>
{
    /// <summary>Seconds that one movement of the interface takes.</summary>
    public float GUIMovementDuration = 0.3f;
    /// <summary>How far the pointer must move before a drag starts.</summary>
    public float DragTriggerDist = 10f;
}
