/*
 * Binds the generic menu-screen base to this game's models and supplies the extra per-game data, a
 * seed taken from the local time of day.
 */
namespace garvoVo.Logic.INS.App
{
    using garvoVo.BaseLogic.App;
    using garvoVo.BaseLogic.BaseModel;
    using garvoVo.Logic.INS.Model;
    using garvoVo.Services;

    using System;

    using UnityEngine;

    public class MenuManager : MenuScreenManagerBase<Model.Game, Model.Player, Model.Statistics>
    {
        public GameObject AdditionalBackgrounds;//backgrounds above 3d to create mood
        public GameObject BorderMask; //border around persp for effect

        protected override void AdditionalSetup()
        {
            
        }

        protected override IAdditionalGameData CreateAdditionalGameData(bool stripped)
        {
            // Ticks are 100 ns units, so dividing the time since local midnight by 10000 gives
            // milliseconds (0 to 86,399,999, within int range). At 00:00:01.5 the seed is 1500.
            // The stripped flag is ignored.
            return new INSAdditionalData() { RandomSeed = (int)((DateTime.Now.Ticks - DateTime.Today.Ticks) / 10000) };
        }

        #region analytics

        protected override void LocalOrCustomGameStartedAnalytics(IAdditionalGameData addData, GameType gameType)
        {

        }

        #endregion
    }
}
