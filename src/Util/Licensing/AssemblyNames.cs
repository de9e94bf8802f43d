/*
 * Holds the application's title and description text, hidden from property grids and editor
 * completion.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal static class AssemblyNames
    {
        public const string Title = "C1dView App";
        public const string Desc = "C1dView Application for .NET";
    }    // class AssemblyNames
}
