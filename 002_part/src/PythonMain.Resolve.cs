using System;
using System.Reflection;
using System.Resources;

public partial class PythonMain
{
    /// <summary>
    /// Serves an assembly kept in the IPDll resources as IPDll.&lt;name&gt;, else null.
    /// </summary>
    private static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
    {
        string name = new AssemblyName(args.Name).Name;
        ResourceManager resourceManager = new ResourceManager("IPDll", Assembly.GetEntryAssembly());
        byte[] rawBytes = resourceManager.GetObject("IPDll." + name) as byte[];
        return rawBytes == null ? null : Assembly.Load(rawBytes);
    }
}
