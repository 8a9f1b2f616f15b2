/*
 * Wraps one id, such as a game's, to pass as an argument.
 */
namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    using System;

    public class GuidSignal
    {
        public Guid Guid;

        public GuidSignal(Guid guid)
        {
            Guid = guid;
        }
    }
}
