// Build step of caticeprovider: PyCompile <dll> <py> compiles the Python program into <dll>, the
// file as its __main__ module.
using IronPython.Hosting;

internal static class Program
{
    private static void Main(string[] args)
    {
        var engine = Python.CreateEngine();
        var scope = engine.CreateScope();
        scope.SetVariable("dll", args[0]);
        scope.SetVariable("py", args[1]);
        engine.Execute("import clr\nclr.CompileModules(dll, py, mainModule=py)", scope);
    }
}
