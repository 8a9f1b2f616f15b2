// Stand-in for the game's server (not this project's code): chat threads by game and the
// invitations it was sent; the host posts the lines other players write.
namespace garvoVo.Services
{
    using garvoVo.BaseLogic.garvoVoMessaging.Signals;
    using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
    using garvoVo.BaseLogic.Profile;

    using Promises;

    using System;
    using System.Collections.Generic;

    public class GameHub
    {
        public readonly Dictionary<Guid, ChatThread> ChatThreads = new Dictionary<Guid, ChatThread>();
        public readonly List<string> Invitations = new List<string>();

        public void Post(Guid gameId, Guid sender, string message)
        {
            if (!ChatThreads.TryGetValue(gameId, out ChatThread thread))
                ChatThreads[gameId] = thread = new ChatThread();
            thread.ChatMessages.Add(new ChatThreadMessage { Sender = sender, Message = message });
        }

        public Promise<ChatThreadSignal> RequestChatThreadForGame(GuidSignal game)
        {
            Deferred<ChatThreadSignal> deferred = new Deferred<ChatThreadSignal>();
            Run.After(0f, () => deferred.Resolve(new ChatThreadSignal { ChatThread = ChatThreads.TryGetValue(game.Guid, out ChatThread thread) ? thread : new ChatThread() }));
            return deferred.Promise();
        }

        public void InvitePlayerForGame(string playerId) => Invitations.Add(playerId);
    }
}
