/*
 * Walks a fixed list of steps, and only the event the current step asks for moves Step on. While
 * the screen reports a tutorial, only that event is allowed. After the last step, or outside a
 * tutorial, everything is allowed.
 */
using garvoVo.Logic.INS.Model;

/// <summary>
/// Leads through the tutorial one asked-for event a step; inside it only that event is allowed.
/// </summary>
public class TutorialHelper : zfMonoBehaviourSingleton<TutorialHelper>
{
    public enum EventType
    {
        BoardChangedLower,
        BoardChangedUphill,
        Undo,
        TREASURE_BERRY_DRAG_START,
        TREASURE_NUT_DRAG_START,
        TREASURE_MUSHROOM_DRAG_START,
        TREASURE_FEATHER_DRAG_START
    }

    static readonly EventType[] Steps = { EventType.BoardChangedUphill, EventType.BoardChangedLower, EventType.Undo, EventType.TREASURE_NUT_DRAG_START };
    public int Step;

    public void Init() => Step = 0;

    public void EventTriggered(EventType e)
    {
        if (Step < Steps.Length && Steps[Step] == e)
            Step++;
    }

    public bool IsSwitchingBoardsAllowed() => Allows(EventType.BoardChangedLower) || Allows(EventType.BoardChangedUphill);

    public bool IsUndoAllowed() => Allows(EventType.Undo);

    /// <summary>
    /// Relies on the drag events sharing treasure order: NUT is 1, so the berry event plus 1 is the
    /// nut event.
    /// </summary>
    public bool IsTreasureExchangeAllowed(TreasureType give, TreasureType want) => Allows(EventType.TREASURE_BERRY_DRAG_START + (int) give);

    bool Allows(EventType e) => !MainGameScreenManager.Instance.InTutorial || Step >= Steps.Length || Steps[Step] == e;
}
