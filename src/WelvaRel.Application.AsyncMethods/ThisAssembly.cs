using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: ComVisible(false)]

internal sealed class ThisAssembly
{
    internal const string AssemblyCopyright = "Copyright © . All rights reserved.";

    private ThisAssembly()
    {
    }
}
