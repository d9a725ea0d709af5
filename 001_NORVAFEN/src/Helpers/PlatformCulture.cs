using System;

namespace NORVAFEN.Helpers
{
    /// <summary>
    /// A platform locale name ("en_US", "ar") split into its language and locale parts.
    /// </summary>
    public class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            if (string.IsNullOrEmpty(platformCultureString))
            {
                throw new ArgumentException("Expected culture identifier", nameof(platformCultureString));
            }
            PlatformString = platformCultureString.Replace("_", "-");
            var dashIndex = PlatformString.IndexOf("-", StringComparison.Ordinal);
            if (dashIndex > 0)
            {
                LanguageCode = PlatformString.Substring(0, dashIndex);
                LocaleCode = PlatformString.Substring(dashIndex + 1);
            }
            else
            {
                LanguageCode = PlatformString;
                LocaleCode = "";
            }
        }

        string PlatformString { get; }
        public string LanguageCode { get; private set; }
        public string LocaleCode { get; private set; }

        public override string ToString()
        {
            return PlatformString;
        }
    }
}
