/*
 * Stages of a game; a new game starts at PLAYING, ending sets GameEnd.
 */
namespace garvoVo.Logic.INS.Model
{
    public enum GamePhase
    {
        PLAYING,
        LapEnd,
        GameEnd
    }
}
