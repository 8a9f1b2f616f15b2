/*
 * Base of the menu screen, where subclasses supply the setup run on Awake, the extra game data and
 * the analytics call. Starting a local game builds the full data, reports it as Local, then asks
 * the message manager to start it.
 */
namespace garvoVo.BaseLogic.App
{
    using garvoVo.BaseLogic.BaseModel;

    using UnityEngine;

    public abstract class MenuScreenManagerBase<G, P, S> : MonoBehaviour
    {
        protected void Awake() => AdditionalSetup();

        protected abstract void AdditionalSetup();

        protected abstract IAdditionalGameData CreateAdditionalGameData(bool stripped);

        protected abstract void LocalOrCustomGameStartedAnalytics(IAdditionalGameData addData, GameType gameType);

        /// <summary>
        /// The menu's play button: starts a game on this device for the given players.
        /// </summary>
        public void StartLocalGame(params string[] playerNames)
        {
            IAdditionalGameData data = CreateAdditionalGameData(false);
            LocalOrCustomGameStartedAnalytics(data, GameType.Local);
            MessageManager.Instance.RequestStartLocalGame(playerNames, data);
        }
    }
}
