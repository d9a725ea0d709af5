/*
 * Platform service that returns this device's identifier as text. UtilHelper sends it to the
 * server with the Firebase token.
 */
namespace NORVAFEN.Interfaces
{
    public interface IDevice
    {
        string GetDeviceId();
    }
}
