using System;

using System.Globalization;
using System.Threading;
using Xamarin.Forms.Internals;
using Java.Util;
using NORVAFEN.Interfaces;
using NORVAFEN.Helpers;

namespace NORVAFEN.Droid.Helpers
{
    /// <summary>
    /// Turns the Android default locale into a .NET CultureInfo and applies it to the current
    /// thread and as the default of threads that set none.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class LanguageHelper : ILocalize
    {
        public LanguageHelper()
        {
        }

        /// <summary>
        /// Never returns null: the last fallback is "en".
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            var netLanguage = "en";

            var androidLocale = Java.Util.Locale.Default;
            // Android writes locales as "en_US", while .NET expects "en-US".
            netLanguage = AndroidToDotnetLanguage(androidLocale.ToString().Replace("_", "-"));

            System.Globalization.CultureInfo ci = null;
            try
            {
                ci = new System.Globalization.CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException)
            {
                // Android locale not valid .NET culture (eg. "en-ES" : English in Spain)      
                // Fallback to first characters, in this case "en"
                try
                {
                    var fallback = ToDotnetFallbackLanguage(new PlatformCulture(netLanguage));
                    ci = new System.Globalization.CultureInfo(fallback);
                }
                catch (CultureNotFoundException)
                {
                    // Android language not valid .NET culture, falling back to English
                    ci = new System.Globalization.CultureInfo("en");
                }
            }
            return ci;
        }


        /// <summary>
        /// Renames Android tags that .NET rejects or spells differently. Any tag not listed passes
        /// through unchanged.
        /// </summary>
        string AndroidToDotnetLanguage(string androidLanguage)
        {
            var netLanguage = androidLanguage;

            switch (androidLanguage)
            {
                case "ms-BN":   // "Malaysian (Brunei)" not supported .NET culture
                case "ms-MY":   // "Malaysian (Malaysia)" not supported .NET culture
                case "ms-SG":   // "Malaysian (Singapore)" not supported .NET culture
                    netLanguage = "ms"; // closest supported
                    break;
                case "in-ID":  // "Indonesian (Indonesia)" has different code in  .NET
                    netLanguage = "id-ID"; // correct code for .NET
                    break;
                case "gsw-CH":  // "Schwiizertüütsch (Swiss German)" not supported .NET culture
                    netLanguage = "de-CH"; // closest supported
                    break;
                case "ar":
                    netLanguage = "ar";
                    break;
                case "en":
                    netLanguage = "en";
                    break;
            }
            return netLanguage;
        }
        /// <summary>
        /// Used only after the full tag was rejected. It maps the bare language code.
        /// </summary>
        string ToDotnetFallbackLanguage(PlatformCulture platCulture)
        {
            var netLanguage = platCulture.LanguageCode; // use the first part of the identifier (two chars, usually);
            
            switch (platCulture.LanguageCode)
            {
                case "gsw":
                    netLanguage = "de-CH"; // equivalent to German (Switzerland) for this app
                    break;
                case "ar":   //Arabic
                    netLanguage = "ar";
                    break;
                case "en":
                    netLanguage = "en";
                    break;
            }
            return netLanguage;
        }
        /// <summary>
        /// Sets both the formatting culture and the resource lookup culture for the calling
        /// thread, and as the default of threads that set none.
        /// </summary>
        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            // .NET undoes a thread culture set inside an async caller (LanguageSelector) when it returns.
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
        }
    }
}
