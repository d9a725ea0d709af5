/*
 * Chooses the bubble layout for each complaint chat entry in a list, building both templates once
 * and reusing them for every item.
 */
using IO.Swagger.Model;
using NORVAFEN.NestedLayouts;
using Xamarin.Forms;

namespace NORVAFEN.Templates
{
    public class ComplaintChatTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate incomingMessageTemplate;
        private readonly DataTemplate outgoingMessageTemplate;

        public ComplaintChatTemplateSelector()
        {
            incomingMessageTemplate = new DataTemplate(typeof(IncomingComplaintChat));
            outgoingMessageTemplate = new DataTemplate(typeof(OutgoingComplaintChat));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var complaint = item as EnComplaintChat;

            // IsUserreply is nullable, so comparing with true sends both false and null to the
            // incoming layout.
            return complaint.IsUserreply == true ? outgoingMessageTemplate : incomingMessageTemplate;
        }
    }
}
