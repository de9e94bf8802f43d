/*
 * Version text constants: VerString and VersionStr both join the major-minor text with the build
 * suffix.
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        const string _build = ".20212.513";
        const string _majorMinor = "4.0";
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = _majorMinor + _build;
        internal const string VerAsmName = "4";
    }
}
