/*
 * Shows a message to the user as either a long or a short platform alert.
 */
namespace NORVAFEN.Interfaces
{
    public interface IMessage
    {
        void showLongAlert(string message);
        void showShortAlert(string message);
    }
}
