using System;
using System.Reflection;
using System.Resources;
using IronPython.Runtime;
using IronPython.Runtime.Operations;

public partial class PythonMain
{
    static PythonMain()
    {
        AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolve;
    }

    public static int Main()
    {
        Assembly entryAssembly = Assembly.GetEntryAssembly();
        ResourceManager resourceManager = new ResourceManager("IPDll", entryAssembly);
        byte[] rawBytes = (byte[])resourceManager.GetObject("IPDll.caticesl");
        Assembly assembly = Assembly.Load(rawBytes);

        return PythonOps.InitializeModuleEx(assembly, "__main__", null, false);
    }
}
