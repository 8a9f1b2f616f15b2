/*
 * The extra data created with a game, holding a random seed.
 */
namespace garvoVo.Logic.INS.Model
{
    using garvoVo.BaseLogic.BaseModel;

    public class INSAdditionalData : IAdditionalGameData
    {
        public int RandomSeed;
    }
}
