/*
 * An empty type in the game model that holds no data.
 */
namespace garvoVo.Logic.INS.Model
{
    public class Statistics
    {
    }
}
