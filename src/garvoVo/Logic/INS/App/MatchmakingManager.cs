/*
 * Binds the generic matchmaking base to this game's Game, Player and Statistics models;
 * invitations are handled entirely by the base.
 */
namespace garvoVo.Logic.INS.App
{
    using garvoVo.BaseLogic.App;

    using INS;

    using UnityEngine;

    public class MatchmakingManager : MatchMakingManagerBase<Model.Game, Model.Player, Model.Statistics>
    {
        public override void InvitePlayerForGame(string playerid)
        {
            base.InvitePlayerForGame(playerid);
        }
    }
}
