using System.Reflection;
using System.Runtime.CompilerServices;
using C1.Util.Licensing;

[assembly: AssemblyTitle(AssemblyNames.Title)]
[assembly: AssemblyDescription(AssemblyNames.Desc)]
[assembly: AssemblyVersion(VersionConst.VerString)]
[assembly: AssemblyFileVersion(VersionConst.VersionStr)]

// Every class here is internal: the tests and the example compile against them as friends.
[assembly: InternalsVisibleTo("Localization.Tests")]
[assembly: InternalsVisibleTo("Example")]
