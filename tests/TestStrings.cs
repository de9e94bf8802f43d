using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using C1.Win.Localization;
using Xunit;

// StringsManager's caches, Strings' properties and SkipUserResources are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Localization.Tests
{
    /// <summary>
    /// A strings type of the tests. Its own resources are Localization.restext and
    /// Localization.de.restext; its satellite pack for de is TestStrings.de.restext and its
    /// built-in resources for de-AT are BuiltIn.restext.
    /// </summary>
    static class TestStrings
    {
        private static readonly ResourceManager s_ResourceManager =
            new ResourceManager("Localization.Tests.Localization", typeof(TestStrings).Assembly);

        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
        }

        public static CultureInfo UICulture
        {
            get { return new CultureInfo("de-AT"); }
        }

        public static class Inner
        {
            public static string Nested
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "nested"); }
            }
        }
    }

    /// <summary>
    /// A type without ResourceManager and UICulture, so StringsManager falls back to Strings'.
    /// </summary>
    class Plain
    {
    }

    class TestForm : Form
    {
        public Button m_okButton = new Button();
    }

    static class Program
    {
        /// <summary>
        /// Runs when a test executes this assembly as the entry assembly of its own domain: looks
        /// up args[1] for the culture args[0] with the library's Strings and leaves the result
        /// in the domain's data.
        /// </summary>
        static void Main(string[] args)
        {
            Strings.UICulture = new CultureInfo(args[0]);
            AppDomain.CurrentDomain.SetData("result", StringsManager.GetCustomString(typeof(Strings), args[1], "default"));
        }
    }
}
