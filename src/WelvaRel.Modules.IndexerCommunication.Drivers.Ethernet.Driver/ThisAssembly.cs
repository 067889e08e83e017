/// <summary>
/// Holds assembly-wide constants read elsewhere in the program.
/// </summary>
internal static class ThisAssembly
{
    /// <summary>
    /// Represents the copyright of the current assembly, as specified in assembly attributes.
    /// </summary>
    internal const string AssemblyCopyright = "Copyright © . All rights reserved.";
}
