namespace garvoVo.Logic.INS.Model
{
    /// <summary>
    /// What the rules tell the client.
    /// </summary>
    public interface IINSMessageManager
    {
        void ShowGameEnded();
    }
}
