/*
 * Message kinds are numbered from 1, so the value 0 matches no member.
 */
namespace NORVAFEN.Enums
{
    public enum MessageType
    {
        Message = 1,
        VoiceMessage = 2,
        Attachment = 3
    }
}
