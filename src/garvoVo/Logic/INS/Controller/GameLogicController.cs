namespace garvoVo.Logic.INS.Controller
{
    using garvoVo.Logic.INS.Model;

    using System;

    /// <summary>
    /// The rules that change a game.
    /// </summary>
    public static class GameLogicController
    {
        public static void EndPhase(Game game, IINSMessageManager messageManager)
        {
            game.GamePhase = GamePhase.GameEnd;
            game.AwaitingInputFromPlayers.Clear();
            game.AwaitingEndTurnFromPlayers.Clear();
            messageManager.ShowGameEnded();
        }

        /// <summary>
        /// For one berry, the bag's tiles go under the pile and the bag is drawn anew from the top.
        /// </summary>
        public static void RefillBag(Game game, Guid player)
        {
            Player p = game.Players[player];
            if (p.Treasures[(int) TreasureType.BERRY] < 1)
                return;
            p.Treasures[(int) TreasureType.BERRY]--;
            game.Pile.AddRange(p.Bag);
            p.Bag = game.Draw(Game.BagSize);
        }

        /// <summary>
        /// One wanted treasure for one given when trading down, for 2^(steps) when trading up.
        /// </summary>
        public static void ExchangeTreasures(Game game, Guid player, TreasureType give, TreasureType want)
        {
            int[] treasures = game.Players[player].Treasures;
            int cost = want < give ? 1 : 1 << (want - give);
            if (treasures[(int) give] < cost)
                return;
            treasures[(int) give] -= cost;
            treasures[(int) want]++;
        }
    }
}
