/*
 * The messages of one chat, kept in the order they were added.
 */
namespace garvoVo.BaseLogic.Profile
{
    using System.Collections.Generic;

    public class ChatThread
    {
        public List<ChatThreadMessage> ChatMessages = new List<ChatThreadMessage>();
    }
}
