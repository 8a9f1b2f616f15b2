namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// The data a game needs beyond its players, set when it is created.
    /// </summary>
    public interface IAdditionalGameData
    {
    }
}
