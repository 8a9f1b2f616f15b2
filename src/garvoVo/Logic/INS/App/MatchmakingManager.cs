namespace garvoVo.Logic.INS.App
{
    using garvoVo.BaseLogic.App;

    using INS;

    using UnityEngine;

    public class MatchmakingManager : MatchMakingManagerBase<Model.Game, Model.Player, Model.Statistics>
    {
        /// <summary>
        /// This override is left empty, so an invite through this manager does nothing.
        /// </summary>
        public override void InvitePlayerForGame(string playerid)
        {
        }
    }
}
