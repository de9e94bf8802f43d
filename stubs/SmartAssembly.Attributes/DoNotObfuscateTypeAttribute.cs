// Stand-in for the obfuscator's marker attribute, which no package registry serves.
// It only marks a type; nothing reads it at run time.
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Marks a type whose name the obfuscator must keep.
    /// </summary>
    sealed class DoNotObfuscateTypeAttribute : Attribute
    {
    }
}
