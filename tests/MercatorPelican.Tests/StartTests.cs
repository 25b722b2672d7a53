using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MercatorPelican.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Starts the desktop program as its Main does (under Xvfb in CI), waits for its main window
        /// to reach RennoRio, then closes the window and sees the program end.
        /// </summary>
        [Fact]
        public void MainWindowIsHandedToRennoRioAndClosesCleanly()
        {
            MethodInfo main = Assembly.Load("MercatorPelican.Win").GetType("MercatorPelican.Win.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { main.Invoke(null, new object[] { new string[0] }); }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            var watch = Stopwatch.StartNew();
            while (RennoRio.Globals.StarterMainForm == null && thread.IsAlive && watch.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(100);
            var form = RennoRio.Globals.StarterMainForm as Form;
            Assert.Null(failure);
            Assert.NotNull(form);
            Assert.Equal(form.Handle, RennoRio.Globals.iw.Handle);

            form.Invoke(new Action(form.Close));
            Assert.True(thread.Join(TimeSpan.FromSeconds(30)));
            Assert.Null(failure);
            Assert.True(form.IsDisposed);
        }
    }
}
