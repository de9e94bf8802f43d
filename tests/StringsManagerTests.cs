/*
 * Exercises the lookups of StringsManager: the entry assembly's resources, the order of sources,
 * the fallback to Strings, nested properties and control localization. SkipUserResources and the
 * properties of Strings are process-wide. The tests that change them put the defaults back in
 * finally blocks, because the other tests rely on those defaults.
 */
using System;
using System.Globalization;
using C1.Win.Localization;
using Xunit;

namespace Localization.Tests
{
    public class StringsManagerTests
    {
        /// <summary>
        /// Runs this test assembly as the entry assembly of a new domain. Its Main sets
        /// Strings.UICulture to the first argument, looks up the second and stores the result under
        /// "result", which is read back here.
        /// </summary>
        private static string RunAsEntryAssembly(string cultureName, string resourceName)
        {
            AppDomain domain = AppDomain.CreateDomain("entry", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.ExecuteAssembly(typeof(TestStrings).Assembly.Location, new string[] { cultureName, resourceName });
                return (string)domain.GetData("result");
            }
            finally
            {
                // Unloading in finally drops the domain even if execution throws, and with it the
                // culture set there.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void GetCustomStringFindsTheEntryAssemblysResourcesUpTheCultureChain()
        {
            // de-AT gives the German text and fr the neutral one, so the lookup climbs the culture
            // chain. A key found nowhere gives the default.
            Assert.Equal("Hallo", RunAsEntryAssembly("de-AT", "Greeting"));
            Assert.Equal("Hello", RunAsEntryAssembly("fr", "Greeting"));
            Assert.Equal("default", RunAsEntryAssembly("de", "Missing"));
        }

        [Fact]
        public void SourcesAreTriedInOrderAndSkipUserResourcesSkipsTheApplications()
        {
            // Both has a text in the application's resources and in the built-in set, and the
            // application's text wins.
            Assert.Equal("from the application", StringsManager.GetCustomString(typeof(TestStrings), "Both", "default"));
            Assert.Equal("Paket", StringsManager.GetString(typeof(TestStrings), "Pack", "default", null));
            Assert.Equal("default", StringsManager.GetCustomString(typeof(TestStrings), "Missing", "default"));
            // With the application's resources skipped, Both comes from the built-in set, and
            // Greeting falls to the default.
            StringsManager.SkipUserResources = true;
            try
            {
                Assert.Equal("from the built-in set", StringsManager.GetCustomString(typeof(TestStrings), "Both", "default"));
                Assert.Equal("default", StringsManager.GetCustomString(typeof(TestStrings), "Greeting", "default"));
            }
            finally
            {
                StringsManager.SkipUserResources = false;
            }
        }

        [Fact]
        public void ATypeWithoutResourcesUsesThoseOfStrings()
        {
            // Plain has neither property, so the ResourceManager and UICulture of Strings are
            // used.
            Strings.ResourceManager = TestStrings.ResourceManager;
            Strings.UICulture = new CultureInfo("de");
            try
            {
                Assert.Equal("Hallo", StringsManager.GetCustomString(typeof(Plain), "Greeting", "default"));
                // An explicit culture overrides Strings.UICulture.
                Assert.Equal("Hello", StringsManager.GetCustomString(typeof(Plain), "Greeting", "default", CultureInfo.InvariantCulture));
            }
            finally
            {
                Strings.ResourceManager = null;
                // Null makes UICulture return CurrentUICulture again.
                Strings.UICulture = null;
            }
        }

        [Fact]
        public void GetStringLooksUpANestedPropertyAgainstTheOutermostType()
        {
            // Nested is declared on Inner but looked up against TestStrings.
            Assert.Equal("Verschachtelt", TestStrings.Inner.Nested);
        }

        [Fact]
        public void LocalizeControlSetsTheFormAndItsMembersAndSkipsMissingOnes()
        {
            using (TestForm form = new TestForm())
            {
                StringsManager.LocalizeControl(typeof(TestStrings), form, typeof(TestForm));
                Assert.Equal("Anwendung", form.Text);
                Assert.Equal("Gut", form.m_okButton.Text);
            }
        }

        [Fact]
        public void LocalizeControlWithoutACultureLeavesTheControl()
        {
            using (TestForm form = new TestForm())
            {
                form.Text = "as it is";
                // A null culture leaves the text as it is.
                StringsManager.LocalizeControl(typeof(TestStrings), form, typeof(TestForm), null);
                Assert.Equal("as it is", form.Text);
            }
        }
    }
}
