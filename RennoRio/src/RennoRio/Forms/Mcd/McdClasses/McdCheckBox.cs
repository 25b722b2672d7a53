/*
 * Wraps a bindable check box for one McdItemDescriptor and swaps it for a status view once the
 * item has a result. While Value is Undefined only the check box shows. Once Value is Ok or Error,
 * the check box hides and a label plus a 16x16 icon appear in its row. The label copies the check
 * box text through TextChanged. CreateBinding binds the check box to a DataTable and writes each
 * checked change into the descriptor's Selected, while the descriptor's Value setter pushes status
 * back into this control.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Mcd.McdClasses
{
    [System.ComponentModel.ToolboxItem(false)]
    public class McdCheckBox : UserControl
    {
        /// <summary>
        /// Starts at the enum default, Undefined, so assigning Undefined first changes nothing and
        /// the label and icon stay hidden as InitializeComponent left them.
        /// </summary>
        private RennoRio.McdClient.McdClientClasses.McdItemDescriptor.McdItemValueEnum _value;
        /// <summary>
        /// Receives Selected writes from defaultCheckBox_CheckedChangedEx, so it must be set before
        /// any checked change arrives after CreateBinding.
        /// </summary>
        RennoRio.McdClient.McdClientClasses.McdItemDescriptor _mcdItemDescriptor;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox imageList;
        private RennoRio._BaseClasses.LabelX labelX1;
        internal RennoRio._BaseClasses.BindableCheckBox InnerCheckBox;

        public McdCheckBox(RennoRio.McdClient.McdClientClasses.McdItemDescriptor mcdItemDescriptor)
        {
        _mcdItemDescriptor = mcdItemDescriptor;
            InitializeComponent();
            // In design mode the layout changes and the text handler are skipped.
            if (Globals.DesignModeFlag)
                return;
    
            // The label and icon are placed at Y 33 and 34 in InitializeComponent; moving them to
            // the top puts them in the check box row, which works because Value shows only one of
            // the two views.
            labelX1.Top = 0;
            imageList.Top = 1;
             
            // Shrinks the control from its built height of 69 to the check box height, 18 as
            // built.
            this.Height = InnerCheckBox.Height;
            InnerCheckBox.TextChanged += new EventHandler(defaultCheckBox_TextChanged);
        }

        /// <summary>
        /// Setting this raises the check box TextChanged, which copies the new text to labelX1.
        /// </summary>
        public string Text
        {
            get
            {
                return InnerCheckBox.Text;
            }
            set
            {
                InnerCheckBox.Text = value;
            }
        }
        #region Automatic Binding Properties
        [Description("Torlevik : field in the bounded DataTable")]
        [DefaultValue("")]
        [Category("Data")]
        public string Source
        {

            get
            {
                return InnerCheckBox.Source;
            }
            set
            {
                InnerCheckBox.Source = value;
            }
        }
        #endregion
        [DefaultValue("Undefined")]
        public RennoRio.McdClient.McdClientClasses.McdItemDescriptor.McdItemValueEnum Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Repeating the same value leaves image and visibility untouched.
                if (_value != value)
                {
                    _value = value;

                    if (value == RennoRio.McdClient.McdClientClasses.McdItemDescriptor.McdItemValueEnum.Ok)
                        this.imageList.Image = Dialogs2.Resources2.selected;
                    else if (value == RennoRio.McdClient.McdClientClasses.McdItemDescriptor.McdItemValueEnum.Error)
                        this.imageList.Image = Dialogs2.Resources2.failed16;
                    else this.imageList.Image = null;
                    // Undefined hides the label and icon and shows the check box; Ok or Error does
                    // the reverse.
                    this.labelX1.Visible = value != RennoRio.McdClient.McdClientClasses.McdItemDescriptor.McdItemValueEnum.Undefined;
                    this.imageList.Visible = value != RennoRio.McdClient.McdClientClasses.McdItemDescriptor.McdItemValueEnum.Undefined;
                    this.InnerCheckBox.Visible = value == RennoRio.McdClient.McdClientClasses.McdItemDescriptor.McdItemValueEnum.Undefined;
                }
            }
        }
        void defaultCheckBox_TextChanged(object sender, EventArgs e)
        {
            labelX1.Text = InnerCheckBox.Text;
        }
        #region Data Binding Support
        /// <summary>
        /// Each call adds another CheckedChangedEx handler to the same check box.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
             InnerCheckBox.CreateBinding(dt);
             InnerCheckBox.CheckedChangedEx += new CheckBoxXChangeEventHandler(defaultCheckBox_CheckedChangedEx);
        }

        void defaultCheckBox_CheckedChangedEx(object sender, CheckBoxXChangeEventArgs e)
        {
            // Copies only the new checked state; the descriptor's Value is not touched here.
            _mcdItemDescriptor.Selected =  e.NewChecked.Checked;
        }
            #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.imageList = new System.Windows.Forms.PictureBox();
            this.labelX1 = new RennoRio._BaseClasses.LabelX();
            this.InnerCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.imageList)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.Location = new System.Drawing.Point(0, 34);
            this.imageList.Name = Dialogs2.StringPool.GetString(725068);
            this.imageList.Size = new System.Drawing.Size(16, 16);
            this.imageList.TabIndex = 2;
            this.imageList.TabStop = false;
            this.imageList.Visible = false;
            // 
            // labelX1
            // 
            this.labelX1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(21, 33);
            this.labelX1.Name = Dialogs2.StringPool.GetString(725089);
            this.labelX1.Size = new System.Drawing.Size(381, 18);
            this.labelX1.TabIndex = 3;
            this.labelX1.Text = Dialogs2.StringPool.GetString(725100);
            this.labelX1.Visible = false;
            // 
            // InnerCheckBox
            // 
            this.InnerCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.InnerCheckBox.BackgroundStyle.Class = "";
            this.InnerCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.InnerCheckBox.Location = new System.Drawing.Point(0, 0);
            this.InnerCheckBox.Name = Dialogs2.StringPool.GetString(725115);
            this.InnerCheckBox.Size = new System.Drawing.Size(402, 18);
            this.InnerCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.InnerCheckBox.TabIndex = 1;
            this.InnerCheckBox.Text = Dialogs2.StringPool.GetString(725132);
            // 
            // McdCheckBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.imageList);
            this.Controls.Add(this.InnerCheckBox);
            this.Name = Dialogs2.StringPool.GetString(725167);
            this.Size = new System.Drawing.Size(405, 69);
            ((System.ComponentModel.ISupportInitialize)(this.imageList)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
