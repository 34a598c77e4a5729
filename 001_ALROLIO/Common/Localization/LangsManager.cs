/*
 * Lists the two offered cultures and applies a chosen one to formatting and resource lookup.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace ALROLIO.Localization
{
    public class Language
    {
        public Language(string name, string caption)
        {
            Name = name;
            Caption = caption;
        }

        public string Name { get; }

        public string Caption { get; }

        public override string ToString() => Caption;
    }

    public static class LangsManager
    {
        /// <summary>
        /// Name is the culture name passed to SetCurrentCulture; Caption is what lists show through
        /// ToString.
        /// </summary>
        public static IList<Language> Languages { get; } = new[] { new Language("en-US", "English"), new Language("de-DE", "Deutsch") };

        /// <summary>
        /// Applies the culture to the calling thread and to threads started later; null or empty means en-US.
        /// </summary>
        public static void SetCurrentCulture(string name)
        {
            var culture = CultureInfo.GetCultureInfo(string.IsNullOrEmpty(name) ? "en-US" : name);
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = culture;
            // Setting the defaults too makes threads created afterwards start in this culture,
            // while threads already running keep theirs; an unknown name makes GetCultureInfo
            // throw CultureNotFoundException.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
