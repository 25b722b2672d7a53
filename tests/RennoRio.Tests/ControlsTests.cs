using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.MovableControls;
using Xunit;

namespace RennoRio.Tests
{
    public class ControlsTests
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void DurationMemoFieldTakesMinutesAndSeconds()
        {
            var box = new MovableMaskedTextBox { Source = "qMemD01" };
            box.Text = "1234";
            Assert.Equal("12:34", box.Text);
        }

        [Fact]
        public void ComboTreeAndHtmlBoxWithoutAFormLoseFocusAndTakeEnd()
        {
            var tree = new MovableComboTree();
            var html = new MovableHtmlBox();
            typeof(MovableComboTree).GetMethod("OnLeave", Inst).Invoke(tree, new object[] { EventArgs.Empty });
            typeof(MovableHtmlBox).GetMethod("OnLeave", Inst).Invoke(html, new object[] { EventArgs.Empty });
            typeof(MovableHtmlBox).GetMethod("MovableHtmlBox_KeyDown", Inst).Invoke(html, new object[] { html, new KeyEventArgs(Keys.End) });
        }

        [Fact]
        public void RatingCancelEditRestoresTheValueBeforeTheEdit()
        {
            var stars = new MercatorRatingStars { BindingContext = new BindingContext(), Value = 2 };
            ((IEditableObject)stars).BeginEdit();
            stars.Value = 4;
            ((IEditableObject)stars).CancelEdit();
            Assert.Equal(2, stars.Value);
        }

        [Fact]
        public void PictureLoadsFromTheCurrentFolderAndFromADrivePath()
        {
            string cwd = Environment.CurrentDirectory, tmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(tmp, "C:"));
            Environment.CurrentDirectory = tmp;
            try
            {
                var ms = new MemoryStream();
                new Bitmap(7, 5).Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                var box = new MercatorPictureBox((Form)null);
                Globals.Params["PathPicture"] = tmp + "/a/";
                box.Value = "p.png";
                Globals.Params["PathPicture"] = tmp + "/b/";
                Directory.CreateDirectory(tmp + "/b");
                File.WriteAllBytes(tmp + "/b/q.png", ms.ToArray());
                box.Value = "q.png";
                Assert.Equal(7, box.Image.Width);
                File.WriteAllBytes(@"C:\r.png", ms.ToArray());
                box.Value = @"C:\r.png";
                Assert.Equal(7, box.Image.Width);
            }
            finally
            {
                Globals.Params.Remove("PathPicture");
                Environment.CurrentDirectory = cwd;
                Directory.Delete(tmp, true);
            }
        }
    }
}
