/*
 * Builds a small panel with a right-aligned quantity input and its caption label, and at run time
 * replaces the caption with a parameter lookup and sets the input's display format.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using LabelX = RennoRio._BaseClasses.LabelX;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    /// <summary>
    /// Embedded GESCOM's dialog box's panel to ask the user quantity of countermarks to generate.
    /// </summary>
    [ToolboxItem(false)]
    public class GescomAskCountermarksGenerationPanel : UserControl
    {
        private IContainer components;
        private LabelX labelX1;
        internal DoubleInputReadOnlyPro QuantityInput;

        /// <summary>
        /// Initializes a new instance of the <see cref="GescomAskCountermarksGenerationPanel"/> class.
        /// </summary>
        public GescomAskCountermarksGenerationPanel()
        {
            InitializeComponent();

            // When the design-mode flag is set, the caption and format from InitializeComponent
            // stay as they are and Globals is never read.
            if (!Globals.DesignModeFlag)
            {
                // Overwrites the caption set in InitializeComponent, appending the parameter value
                // found under the pooled key.
                this.labelX1.Text = String.Format("Quantité {0}", Globals.ParamsMap[StringTable.StringPool.GetString(182119)]);
                QuantityInput.DisplayFormat = Globals.PictBase;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.QuantityInput = new DoubleInputReadOnlyPro();
            this.labelX1 = new LabelX();
            ((ISupportInitialize)this.QuantityInput).BeginInit();
            this.SuspendLayout();
            // 
            // QuantityInput
            // 
            this.QuantityInput.Border.Class = StringTable.StringPool.GetString(9106);
            this.QuantityInput.Border.CornerType = eCornerType.Square;
            this.QuantityInput.Location = new Point(166, 14);
            this.QuantityInput.Name = StringTable.StringPool.GetString(698163);
            this.QuantityInput.Size = new Size(108, 20);
            this.QuantityInput.TabIndex = 7;
            this.QuantityInput.TextAlign = HorizontalAlignment.Right;
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX1.Location = new Point(55, 11);
            this.labelX1.Name = StringTable.StringPool.GetString(698200);
            this.labelX1.Size = new Size(90, 23);
            this.labelX1.TabIndex = 6;
            this.labelX1.Text = StringTable.StringPool.GetString(698217);
            this.labelX1.TextAlignment = StringAlignment.Far;
            // 
            // GescomAskCountermarksGenerationPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.QuantityInput);
            this.Controls.Add(this.labelX1);
            this.Name = StringTable.StringPool.GetString(698250);
            this.Size = new Size(369, 46);
            ((ISupportInitialize)this.QuantityInput).EndInit();
            this.ResumeLayout(false);
        }
    }
}
