/*
 * Kinds of game; the menu passes Local when starting on-device.
 */
namespace garvoVo.BaseLogic.BaseModel
{
    public enum GameType
    {
        Local
    }
}
