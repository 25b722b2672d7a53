/*
 * Two WinForms controls, each showing a pair of bounded integer spinners in a group box and
 * converting that pair to and from a delimited text. A caller loads the spinners with
 * SetValuesFromText and reads them back with BuildValueString. BuildValueString writes a pooled
 * prefix, then both values, each followed by the same pooled separator that SetValuesFromText
 * extracts on. The captions are picked by Globals.Langue when the control is constructed.
 */
namespace Dialogs2 {
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using RennoRio;
    using RennoRio._BaseClasses;
    using MercatorApi;

    [ToolboxItem(false)]
    class RangeInput : UserControl {
        public RangeInput() {
            this.InitializeComponent();
            // This runs after InitializeComponent, so the language-dependent caption replaces the
            // designer text, which is the third of the three choices here.
            this.topLabel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1647774), StringPool.GetString(1647809), StringPool.GetString(1647686));
            this.bottomLabel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1647846), StringPool.GetString(1647895), StringPool.GetString(1647641));
            this.TopInput.Increment = 1;
            this.BottomInput.Increment = 1;
            this.groupBox.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(578294), StringPool.GetString(578357), StringPool.GetString(577932));
        }

        internal void SetValuesFromText(string text) {
            int value = 0;
            // StrExtract is asked for occurrence 2 here and occurrence 3 below, with the same
            // separator as both delimiters. A field that does not parse leaves value at 0, because
            // TryParse sets its out argument to 0 on failure.
            int.TryParse(Api.StrExtract(text, StringPool.GetString(2532), StringPool.GetString(2532), 2), out value);
            this.TopInput.Value = value;
            value = 0;
            int.TryParse(Api.StrExtract(text, StringPool.GetString(2532), StringPool.GetString(2532), 3), out value);
            this.BottomInput.Value = value;
        }

        internal string BuildValueString() {
            // Example: with 12 and 5 this yields the prefix, "12", the separator, "5", the
            // separator.
            return StringPool.GetString(1647546) + this.TopInput.Value.ToString() + StringPool.GetString(2532) + this.BottomInput.Value.ToString() + StringPool.GetString(2532);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private IContainer components;

        private GroupBox groupBox;

        private LabelX topLabel;

        /// <summary>
        /// Designer limits are 1 to 999 for TopInput and 1 to 31 for BottomInput, both starting at
        /// 1.
        /// </summary>
        internal IntegerInputReadOnly TopInput;

        internal IntegerInputReadOnly BottomInput;

        private LabelX bottomLabel;

        private void InitializeComponent() {
            this.groupBox = new GroupBox();
            this.BottomInput = new IntegerInputReadOnly();
            this.bottomLabel = new LabelX();
            this.TopInput = new IntegerInputReadOnly();
            this.topLabel = new LabelX();
            this.groupBox.SuspendLayout();
            this.BottomInput.BeginInit();
            this.TopInput.BeginInit();
            base.SuspendLayout();
            this.groupBox.Controls.Add(this.BottomInput);
            this.groupBox.Controls.Add(this.bottomLabel);
            this.groupBox.Controls.Add(this.TopInput);
            this.groupBox.Controls.Add(this.topLabel);
            this.groupBox.Location = new Point(0, 0);
            this.groupBox.Name = StringPool.GetString(1171301);
            this.groupBox.Size = new Size(371, 99);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = StringPool.GetString(577932);
            this.BottomInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.BottomInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.BottomInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.BottomInput.Location = new Point(162, 47);
            this.BottomInput.MaxValue = 0x1f;
            this.BottomInput.MinValue = 1;
            this.BottomInput.Name = StringPool.GetString(1647553);
            this.BottomInput.ShowUpDown = true;
            this.BottomInput.Size = new Size(62, 20);
            this.BottomInput.TabIndex = 3;
            this.BottomInput.Value = 1;
            this.bottomLabel.BackgroundStyle.Class = "";
            this.bottomLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bottomLabel.Location = new Point(0x23, 0x2d);
            this.bottomLabel.Name = StringPool.GetString(1647604);
            this.bottomLabel.Size = new Size(106, 0x17);
            this.bottomLabel.TabIndex = 2;
            this.bottomLabel.Text = StringPool.GetString(1647641);
            this.bottomLabel.TextAlignment = StringAlignment.Far;
            this.TopInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.TopInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TopInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.TopInput.Location = new Point(0xa2, 0x15);
            this.TopInput.MaxValue = 0x3e7;
            this.TopInput.MinValue = 1;
            this.TopInput.Name = StringPool.GetString(1646580);
            this.TopInput.ShowUpDown = true;
            this.TopInput.Size = new Size(62, 20);
            this.TopInput.TabIndex = 1;
            this.TopInput.Value = 1;
            this.topLabel.BackgroundStyle.Class = "";
            this.topLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.topLabel.Location = new Point(0x23, 0x13);
            this.topLabel.Name = StringPool.GetString(1646619);
            this.topLabel.Size = new Size(106, 0x17);
            this.topLabel.TabIndex = 0;
            this.topLabel.Text = StringPool.GetString(1647686);
            this.topLabel.TextAlignment = StringAlignment.Far;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.groupBox);
            this.Name = StringPool.GetString(1647725);
            base.Size = new Size(0x177, 0x63);
            this.groupBox.ResumeLayout(false);
            this.BottomInput.EndInit();
            this.TopInput.EndInit();
            base.ResumeLayout(false);
        }
    }
}
namespace Dialogs2
{
    using MercatorApi;
    using RennoRio;
    using RennoRio._BaseClasses;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    class DayMonthInput : UserControl
    {
        // Fields
        private IContainer components;
        private GroupBox groupBox;
        private LabelX captionLabel;
        /// <summary>
        /// Designer limits are 1 to 31 for DayInput and 1 to 12 for MonthInput, set independently,
        /// so the day range never narrows by month.
        /// </summary>
        internal IntegerInputReadOnly DayInput;
        internal IntegerInputReadOnly MonthInput;

        // Methods
        public DayMonthInput()
        {
            this.InitializeComponent();
            this.captionLabel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1648137), StringPool.GetString(1648186), StringPool.GetString(1647949));
            this.DayInput.Increment = 1;
            this.MonthInput.Increment = 1;
            this.groupBox.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(578294), StringPool.GetString(578357), StringPool.GetString(577932));
        }

        internal void SetValuesFromText(string text)
        {
            int num = 0;
            // Parsing works as in RangeInput: occurrence 2 fills DayInput, occurrence 3 fills
            // MonthInput, and unparsable text gives 0.
            int.TryParse(Api.StrExtract(text, StringPool.GetString(2532), StringPool.GetString(2532), 2), out num);
            this.DayInput.Value = num;
            num = 0;
            int.TryParse(Api.StrExtract(text, StringPool.GetString(2532), StringPool.GetString(2532), 3), out num);
            this.MonthInput.Value = num;
        }

        internal string BuildValueString()
        {
            // The layout matches RangeInput's string, with its own pooled prefix and the day
            // before the month.
            return (StringPool.GetString(1647942) + this.DayInput.Value.ToString() + StringPool.GetString(2532) + this.MonthInput.Value.ToString() + StringPool.GetString(2532));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox = new GroupBox();
            this.captionLabel = new LabelX();
            this.MonthInput = new IntegerInputReadOnly();
            this.DayInput = new IntegerInputReadOnly();
            this.groupBox.SuspendLayout();
            this.MonthInput.BeginInit();
            this.DayInput.BeginInit();
            base.SuspendLayout();
            this.groupBox.Controls.Add(this.MonthInput);
            this.groupBox.Controls.Add(this.DayInput);
            this.groupBox.Controls.Add(this.captionLabel);
            this.groupBox.Location = new Point(0, 0);
            this.groupBox.Name = StringPool.GetString(1171301);
            this.groupBox.Size = new Size(0x173, 0x63);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = StringPool.GetString(577932);
            this.captionLabel.BackgroundStyle.Class = "";
            this.captionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.captionLabel.Location = new Point(6, 0x13);
            this.captionLabel.Name = StringPool.GetString(1646619);
            this.captionLabel.Size = new Size(0x87, 0x17);
            this.captionLabel.TabIndex = 0;
            this.captionLabel.Text = StringPool.GetString(1647949);
            this.captionLabel.TextAlignment = StringAlignment.Far;
            this.MonthInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.MonthInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.MonthInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.MonthInput.Location = new Point(0xde, 0x15);
            this.MonthInput.MaxValue = 12;
            this.MonthInput.MinValue = 1;
            this.MonthInput.Name = StringPool.GetString(1648002);
            this.MonthInput.ShowUpDown = true;
            this.MonthInput.Size = new Size(0x36, 20);
            this.MonthInput.TabIndex = 2;
            this.MonthInput.Value = 1;
            this.DayInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.DayInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DayInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.DayInput.Location = new Point(0xa2, 0x15);
            this.DayInput.MaxValue = 0x1f;
            this.DayInput.MinValue = 1;
            this.DayInput.Name = StringPool.GetString(1648045);
            this.DayInput.ShowUpDown = true;
            this.DayInput.Size = new Size(0x36, 20);
            this.DayInput.TabIndex = 1;
            this.DayInput.Value = 1;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.groupBox);
            this.Name = StringPool.GetString(1648088);
            base.Size = new Size(0x177, 0x63);
            this.groupBox.ResumeLayout(false);
            this.MonthInput.EndInit();
            this.DayInput.EndInit();
            base.ResumeLayout(false);
        }
    }
}
