/*
 * Carries a chat thread as the answer to a request.
 */
namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat
{
    using garvoVo.BaseLogic.Profile;

    public class ChatThreadSignal
    {
        public ChatThread ChatThread;
    }
}
