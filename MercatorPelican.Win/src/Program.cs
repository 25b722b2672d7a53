/*
 * Starts the app by handing its arguments, two assemblies and three callbacks to a shared startup
 * routine.
 */
using System.Reflection;

using MercatorBlazorComponents;
using RennoRio;

namespace MercatorPelican.Win;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        // The first assembly is the one that defines Globals; the second is this executable's own.
        MercatorBlazorComponents.Program.Main(args, typeof(Globals).Assembly, typeof(Program).Assembly, _Divers.MainFormCreated, _Divers.ChangeCulture, _Divers.DisposeAll, null);
    }
}
