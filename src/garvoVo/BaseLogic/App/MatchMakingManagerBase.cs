namespace garvoVo.BaseLogic.App
{
    using UnityEngine;

    public class MatchMakingManagerBase<G, P, S> : MonoBehaviour
    {
        /// <summary>
        /// Sends the invitation to the server.
        /// </summary>
        public virtual void InvitePlayerForGame(string playerid) => MessageManager.GameHub.InvitePlayerForGame(playerid);
    }
}
