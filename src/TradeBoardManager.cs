using garvoVo.Logic.INS.Model;

/// <summary>
/// Offers treasure exchanges for the player in slot 0.
/// </summary>
public class TradeBoardManager : zfMonoBehaviourSingleton<TradeBoardManager>
{
    public void OfferTrade(TreasureType give, TreasureType want) => MessageManager.Instance.RequestExchangeTreasures(MainGameScreenManager.Instance.PlayerInfos[0].PlayerId, give, want);
}
