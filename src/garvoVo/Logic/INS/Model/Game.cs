/*
 * Holds one game's state: players by id and in seat order, who is awaited, the phase, the common
 * path and the shuffled pile. The seeded constructor deals from the pile's top, first the common
 * path, then each bag in name order, and awaits the first seat. The copy constructor gives the
 * copy its own lists and treasure arrays, so changing one game leaves the other unchanged.
 */
namespace garvoVo.Logic.INS.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Game
    {
        /// <summary>The regular tiles are 0 to 67; 68 is the squirrel's helper tile.</summary>
        public const int RegularTiles = 68;
        public const int CommonPathLength = 4;
        public const int BagSize = 3;

        public Guid Id;
        public Dictionary<Guid, Player> Players = new Dictionary<Guid, Player>();
        public List<Guid> PlayerGuidsSorted = new List<Guid>();
        public List<Guid> AwaitingInputFromPlayers = new List<Guid>();
        public List<Guid> AwaitingEndTurnFromPlayers = new List<Guid>();
        public GamePhase GamePhase;
        /// <summary>The tiles placed this turn.</summary>
        public int Placed;
        public Guid CurrentPlayer;
        public bool Copy;
        public List<int> CommonPath;
        /// <summary>The tiles left to draw, the top first.</summary>
        public List<int> Pile;

        public Game(IList<string> playerNames, int randomSeed)
        {
            Id = Guid.NewGuid();
            Random random = new Random(randomSeed);
            // A fixed seed gives a fixed shuffle of tiles 0 to 67, and the helper tile 68 never
            // enters the pile.
            Pile = Enumerable.Range(0, RegularTiles).OrderBy(tile => random.Next()).ToList();
            // Dealt before the bags: with three players, 4 + 3 × 3 = 13 tiles leave the pile and
            // 55 remain.
            CommonPath = Draw(CommonPathLength);
            foreach (string name in playerNames)
            {
                Player player = new Player { Id = Guid.NewGuid(), Name = name, Bag = Draw(BagSize) };
                Players[player.Id] = player;
                PlayerGuidsSorted.Add(player.Id);
            }
            // An empty name list throws here, since seat 0 does not exist.
            CurrentPlayer = PlayerGuidsSorted[0];
            AwaitingInputFromPlayers.Add(CurrentPlayer);
            GamePhase = GamePhase.PLAYING;
        }

        public Game(Game other)
        {
            Id = other.Id;
            foreach (Player p in other.Players.Values)
                Players[p.Id] = new Player { Id = p.Id, Name = p.Name, Treasures = (int[]) p.Treasures.Clone(), Bag = new List<int>(p.Bag) };
            PlayerGuidsSorted = new List<Guid>(other.PlayerGuidsSorted);
            AwaitingInputFromPlayers = new List<Guid>(other.AwaitingInputFromPlayers);
            AwaitingEndTurnFromPlayers = new List<Guid>(other.AwaitingEndTurnFromPlayers);
            GamePhase = other.GamePhase;
            Placed = other.Placed;
            CurrentPlayer = other.CurrentPlayer;
            Copy = true;
            CommonPath = new List<int>(other.CommonPath);
            Pile = new List<int>(other.Pile);
        }

        /// <summary>Takes the given number of tiles from the top of the pile.</summary>
        internal List<int> Draw(int count)
        {
            List<int> tiles = Pile.Take(count).ToList();
            // Removing tiles.Count rather than count lets a short pile give what it has: Draw(3)
            // with 2 left returns 2 and empties the pile.
            Pile.RemoveRange(0, tiles.Count);
            return tiles;
        }
    }
}
