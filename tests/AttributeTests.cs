/*
 * Checks that C1CategoryAttribute and C1DescriptionAttribute resolve their texts through
 * TestStrings, and that the library assembly carries its title, description and versions. Sample
 * shows the localized texts reaching TypeDescriptor. The other tests build the attributes directly
 * to trace each fallback.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using C1.Win.Localization;
using Xunit;

namespace Localization.Tests
{
    public class AttributeTests
    {
        class Sample
        {
            [C1Category(typeof(TestStrings), "Looks", "Looks")]
            [C1Description(typeof(TestStrings), "Shade", "The shade")]
            public string Shade { get; set; }
        }

        [Fact]
        public void TypeDescriptorShowsTheLocalizedCategoryAndDescription()
        {
            PropertyDescriptor shade = TypeDescriptor.GetProperties(typeof(Sample))["Shade"];
            // TestStrings.UICulture always returns de-AT, so the German texts for the keys Looks
            // and Shade come back, not the given defaults.
            Assert.Equal("Aussehen", shade.Category);
            Assert.Equal("Farbton", shade.Description);
        }

        [Fact]
        public void CategoryFallsBackToTheGivenNameThenTheRawName()
        {
            // A key without a translation yields the given name, and with no given name the raw
            // name itself. A null strings type throws ArgumentException.
            Assert.Equal("Given", new C1CategoryAttribute(typeof(TestStrings), "Missing", "Given").Category);
            Assert.Equal("Raw", new C1CategoryAttribute(typeof(TestStrings), "Raw").Category);
            Assert.Throws<ArgumentException>(() => new C1CategoryAttribute(null, "Raw"));
        }

        [Fact]
        public void DescriptionFallsBackToTheFormattedDescriptionThenTheKey()
        {
            // The extra argument is formatted into the untranslated description, and an empty
            // description falls back to the key.
            Assert.Equal("Size big", new C1DescriptionAttribute(typeof(TestStrings), "Size", "Size {0}", "big").Description);
            Assert.Equal("Size", new C1DescriptionAttribute(typeof(TestStrings), "Size", "").Description);
            Assert.Throws<ArgumentException>(() => new C1DescriptionAttribute(null, "Size", "Size"));
            // Assert.Throws matches the exact type, so an empty key must throw
            // ArgumentNullException itself, not just any ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new C1DescriptionAttribute(typeof(TestStrings), "", "Size"));
        }

        [Fact]
        public void TheLibraryCarriesItsTitleDescriptionAndVersion()
        {
            Assembly library = typeof(StringsManager).Assembly;
            Assert.Equal("C1dView App", library.GetCustomAttribute<AssemblyTitleAttribute>().Title);
            Assert.Equal("C1dView Application for .NET", library.GetCustomAttribute<AssemblyDescriptionAttribute>().Description);
            // The assembly version and the file version string both come from VersionConst in
            // AssemblyInfo.cs.
            Assert.Equal(new Version(4, 0, 20212, 513), library.GetName().Version);
            Assert.Equal("4.0.20212.513", FileVersionInfo.GetVersionInfo(library.Location).FileVersion);
        }
    }
}
