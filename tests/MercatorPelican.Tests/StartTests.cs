using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MercatorPelican.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Starts the desktop program as its Main does (under Xvfb in CI) with a data folder, waits
        /// for its main window to reach RennoRio and for the stop of the opening (RennoRio's hidden
        /// text table) shown over it, closes the stop and sees the window still open, then closes the
        /// window and sees the program end.
        /// </summary>
        [Fact]
        public void MainWindowOpensTheFolderShowsItsStopAndClosesCleanly()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            MethodInfo main = Assembly.Load("MercatorPelican.Win").GetType("MercatorPelican.Win.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { main.Invoke(null, new object[] { new[] { folder } }); }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            var watch = Stopwatch.StartNew();
            while (RennoRio.Globals.iw == null && thread.IsAlive && watch.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(100);
            var form = RennoRio.Globals.StarterMainForm as Form;
            Assert.Null(failure);
            Assert.NotNull(form);
            Assert.Equal(form.Handle, RennoRio.Globals.iw.Handle);

            // The stop is a message box owned by the main window; Mono keeps its text for UI automation.
            Form stop = null;
            while (stop == null && thread.IsAlive && watch.Elapsed < TimeSpan.FromSeconds(60))
                stop = (Form)form.Invoke(new Func<Form>(() => form.OwnedForms.FirstOrDefault(f => f.Modal)));
            Assert.NotNull(stop);
            Assert.Contains("Dialogs2.StringPool", (string)stop.GetType().GetProperty("UIAMessage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stop));
            stop.Invoke(new Action(stop.Close));
            while (stop.IsHandleCreated && watch.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(50);
            Assert.True((bool)form.Invoke(new Func<bool>(() => form.Visible)));

            form.Invoke(new Action(form.Close));
            Assert.True(thread.Join(TimeSpan.FromSeconds(30)));
            Assert.Null(failure);
            Assert.True(form.IsDisposed);
            Directory.Delete(folder);
        }
    }
}
