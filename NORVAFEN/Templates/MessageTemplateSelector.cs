/*
 * Chooses one of six chat layouts for each chat message by making two tests. The numeric message
 * type picks a text, voice or attachment layout. Comparing the sender with the stored login's Id
 * then picks the outgoing or incoming variant. All six templates are built once in the constructor
 * and shared by every item.
 */
using IO.Swagger.Model;
using NORVAFEN.Enums;
using NORVAFEN.NestedLayouts;
using NORVAFEN.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NORVAFEN.Templates
{
    public class MessageTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate incomingMessageTemplate;
        private readonly DataTemplate outgoingMessageTemplate;
        private readonly DataTemplate outgoingAttachment;
        private readonly DataTemplate incomingAttachment;
        private readonly DataTemplate outgoingAudio;
        private readonly DataTemplate incomingAudio;

        public MessageTemplateSelector()
        {
            incomingMessageTemplate = new DataTemplate(typeof(IncomingMessage));
            outgoingMessageTemplate = new DataTemplate(typeof(OutgoingMessage));
            outgoingAttachment = new DataTemplate(typeof(OutgoingAttachment));
            incomingAttachment = new DataTemplate(typeof(IncomingAttachment));
            outgoingAudio = new DataTemplate(typeof(OutgoingAudio));
            incomingAudio = new DataTemplate(typeof(IncomingAudio));

        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var message = item as EnChatMessage;

            // A message with no type, or with a type outside the three handled cases, gets no
            // template.
            if (message.MessageType != null)
            {
                switch (message.MessageType)
                {
                    case (int)MessageType.Message:
                        // Util.User rereads and deserializes the stored login on each access, so
                        // each message selection repeats that work.
                        return message.SentBy == Util.User.Id ? outgoingMessageTemplate : incomingMessageTemplate;

                    case (int)MessageType.VoiceMessage:
                        return message.SentBy == Util.User.Id ? outgoingAudio : incomingAudio;

                    case (int)MessageType.Attachment:
                        return message.SentBy == Util.User.Id ? outgoingAttachment : incomingAttachment;

                    default:
                        return null;
                }

            }
            return null;
        }
    }
}
