/*
 * Abstract user control that shows one labeled row of a parameter tree and is bound to a tree
 * node. The constructor remaps the value kind, builds the label, then stores the id, initial value
 * and label text. Subclasses supply CurrentValue and ApplyChanges. Clicking the label selects the
 * bound node, and the row copies its parent's background color when placed in a container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dialogs2;

namespace RennoRio.Forms.Param.ParamClasses
{
    #region  baseClasses

    [ToolboxItem(false)]
    public abstract class ParamOptionsBaseNode : UserControl
    {
        internal string itemId;
        internal string stemText;
        internal string initialValue;
        internal string labelText;
        protected DevComponents.AdvTree.Node node;
        internal string valueKind;
        internal string auxiliaryText;

        private IContainer components;
        private RennoRio._BaseClasses.LabelX label;

        #region buildIn

        internal ParamOptionsBaseNode() : this(null, "", "", "", "")
        {
        }

        internal ParamOptionsBaseNode(DevComponents.AdvTree.Node n, string t, string l, string pS, string s)
        {
            node = n;

            // Only items with id "windows" get their kind remapped. The three listed settings
            // share one kind, and any kind starting with OtherParam, such as OtherParam3, becomes
            // otherParams.
            if (t == "windows")
            {
                if (s == "outlookPath" || s == "outlookExePath" || s == "outlookPreco")
                {
                    s = "outlook";
                }
            }

            if (t == "windows")
            {
                if (s.StartsWith("OtherParam"))
                {
                    s = "otherParams";
                }
            }

            // This must run before label.Text is assigned, because it creates the label.
            InitializeComponent();
            initialValue = pS;
            valueKind = s;
            itemId = t;
            labelText = l;
            // The label appends a colon, so "Host" shows as "Host:", while labelText keeps the
            // bare text.
            label.Text = l + ":";
        }

        #endregion


        public string Id
        {
            get { return itemId; }
        }

        public string Stem
        {
            get { return stemText; }
        }

        public string Libelle
        {
            get { return labelText; }
        }

        public string ValueCurrent
        {
            get { return CurrentValue; }
        }

        internal abstract string CurrentValue { get; }

        internal abstract void ApplyChanges();

        protected void label_Click(object sender, EventArgs e)
        {
            // Selecting the owning node makes a click on the label act like a click on the row.
            node.TreeControl.SelectedNode = node;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                BackColor = Parent.BackColor;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label = new RennoRio._BaseClasses.LabelX();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.BackgroundStyle.Class = "";
            this.label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.label.Location = new Point(3, 2);
            this.label.Name = StringPool.GetString(725089);
            this.label.Size = new Size(240, 20);
            this.label.TabIndex = 0;
            this.label.Text = StringPool.GetString(1468749);
            this.label.UseMnemonic = false;
            this.label.Click += new EventHandler(this.label_Click);
            // 
            // ParamOptionsBaseNode
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.label);
            this.Name = StringPool.GetString(1468764);
            this.Size = new Size(500, 24);
            this.ResumeLayout(false);
        }
    }

    #endregion
}
