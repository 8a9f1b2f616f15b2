/*
 * One chat line: the sender's id and the text.
 */
namespace garvoVo.BaseLogic.Profile
{
    using System;

    public class ChatThreadMessage
    {
        public Guid Sender;
        public string Message;
    }
}
