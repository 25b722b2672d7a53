/*
 * Edits an hour-and-minute parameter through a masked HourMinTextBox in the options grid row. The
 * initial value is written to the box's Text, and the current value is read back through its Value
 * property.
 */
#region Using directives

using System.ComponentModel;
using RennoRio.Forms.Param.ParamClasses;

#endregion

namespace Dialogs2
{
  [ToolboxItem(false)]
  internal class HourMinuteNode : ParamOptionsBaseNode
  {
    #region Fields

    private System.ComponentModel.IContainer components = null;
    private RennoRio._BaseClasses.HourMinTextBox hourMinTextBoxFromListParamEdit1;

    #endregion

    #region Constructors & Destructors
    public HourMinuteNode()
      : this(null, "", "", "", "", false)
    { }

    public HourMinuteNode(DevComponents.AdvTree.Node parent, string lib, string name, string type, string valeur, bool lecture_seule)
      : base(parent, lib, name, type, valeur)
    {
      InitializeComponent();
      // Read-only is applied by disabling the box, so it can neither take focus nor be edited.
      this.hourMinTextBoxFromListParamEdit1.Enabled = !lecture_seule;
      this.hourMinTextBoxFromListParamEdit1.Text = valeur;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }
    #endregion

    #region Class methods
    internal override string CurrentValue
    {
      get
      {
        string s;
        s = this.hourMinTextBoxFromListParamEdit1.Value;
        return s;
      }
    }

    internal override void ApplyChanges()
    {
      this.hourMinTextBoxFromListParamEdit1.Focus();
    }
    #endregion

    #region Event handlers
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// The box allows an empty entry and keeps mask literals in both its text and its clipboard
    /// output.
    /// </summary>
    private void InitializeComponent()
    {
      this.hourMinTextBoxFromListParamEdit1 = new RennoRio._BaseClasses.HourMinTextBox();
      this.SuspendLayout();
      // 
      // hourMinTextBoxFromListParamEdit1
      // 
      this.hourMinTextBoxFromListParamEdit1.BackgroundStyle.Class = StringPool.GetString(9106);
      this.hourMinTextBoxFromListParamEdit1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.hourMinTextBoxFromListParamEdit1.ButtonClear.Visible = true;
      this.hourMinTextBoxFromListParamEdit1.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
      this.hourMinTextBoxFromListParamEdit1.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
      this.hourMinTextBoxFromListParamEdit1.Location = new System.Drawing.Point(250, 2);
      this.hourMinTextBoxFromListParamEdit1.Mask = StringPool.GetString(23303);
      this.hourMinTextBoxFromListParamEdit1.Name = StringPool.GetString(1470853);
      this.hourMinTextBoxFromListParamEdit1.Size = new System.Drawing.Size(51, 20);
      this.hourMinTextBoxFromListParamEdit1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.hourMinTextBoxFromListParamEdit1.TabIndex = 1;
      this.hourMinTextBoxFromListParamEdit1.Text = "";
      this.hourMinTextBoxFromListParamEdit1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this.hourMinTextBoxFromListParamEdit1.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
      this.hourMinTextBoxFromListParamEdit1.AllowEmpty = true;
      // 
      // HourMinuteNode
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.hourMinTextBoxFromListParamEdit1);
      this.Name = StringPool.GetString(1470884);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
