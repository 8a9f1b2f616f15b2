namespace garvoVo.Logic.INS.Model
{
    using System;
    using System.Collections.Generic;

    public class Player
    {
        public Guid Id;
        public string Name;
        /// <summary>The count of each treasure type, by type.</summary>
        public int[] Treasures = new int[4];
        /// <summary>The ids of the tiles in the player's bag.</summary>
        public List<int> Bag = new List<int>();
    }
}
