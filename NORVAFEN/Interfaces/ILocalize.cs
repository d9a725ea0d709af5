/*
 * Platform access for reading and changing the app's current culture.
 */
using System.Globalization;

namespace NORVAFEN.Interfaces
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
