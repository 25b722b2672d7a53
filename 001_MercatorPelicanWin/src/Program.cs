using System.Reflection;

using MercatorBlazorComponents;
using MercatorPelican;

namespace MercatorPelican.Win;

internal static class Program
{
    /// <summary>
    /// Windows UI hosting needs a single-threaded apartment on the main thread.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
        MercatorBlazorComponents.Program.Main(args, typeof(Globals).Assembly, typeof(Program).Assembly, Divers.MainFormCreated, Divers.ChangeCulture, Divers.DisposeAll, null);
    }
}
