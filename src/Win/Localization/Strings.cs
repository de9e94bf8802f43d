using System.Globalization;
using System.Resources;

namespace C1.Win.Localization
{
    /// <summary>
    /// The library's own strings type: StringsManager falls back to its ResourceManager and
    /// UICulture for every strings type that lacks them.
    /// </summary>
    static class Strings
    {
        private static ResourceManager s_ResourceManager;
        private static CultureInfo s_UICulture;

        /// <summary>
        /// Gets or sets the application's own resources; none until the application sets them.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }

        /// <summary>
        /// Gets or sets the culture to translate to; the current UI culture until the
        /// application sets another.
        /// </summary>
        public static CultureInfo UICulture
        {
            get { return s_UICulture ?? CultureInfo.CurrentUICulture; }
            set { s_UICulture = value; }
        }
    }
}
