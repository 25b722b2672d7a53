using System;
using System.Reflection;
using System.Windows.Forms;
using RennoRio.Interfaces;

namespace MercatorBlazorComponents
{
    /// <summary>
    /// Starts the desktop program: sets the culture, creates the main window, hands it to the UI
    /// assembly through mainFormCreated, runs it, and calls disposeAll once it is closed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args, Assembly uiAssembly, Assembly startAssembly, Action<IStarterMainForm> mainFormCreated, Action changeCulture, Action disposeAll, object options)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            changeCulture();
            try
            {
                using (MainForm form = new MainForm(args) { Text = startAssembly.GetName().Name })
                {
                    mainFormCreated(form);
                    Application.Run(form);
                }
            }
            finally
            {
                disposeAll();
            }
        }
    }
}
