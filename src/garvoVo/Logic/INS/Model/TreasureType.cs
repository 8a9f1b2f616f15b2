namespace garvoVo.Logic.INS.Model
{
    /// <summary>
    /// The treasure types in token order; the colour names are the same four values.
    /// </summary>
    public enum TreasureType
    {
        BERRY,
        NUT,
        MUSHROOM,
        FEATHER,
        RedTreasureId = BERRY,
        BlueTreasureId = NUT,
        YellowTreasureId = MUSHROOM,
        GreenTreasureId = FEATHER
    }
}
