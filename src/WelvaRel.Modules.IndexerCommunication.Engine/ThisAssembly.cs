using System.Reflection;

[assembly: AssemblyTitle("WelvaRel_Modules_IndexerCommunication_Engine")]

internal sealed class ThisAssembly
{
    internal const string AssemblyCopyright = "Copyright © . All rights reserved.";

    private ThisAssembly()
    {
    }
}
