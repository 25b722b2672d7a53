/*
 * Edits a numeric range as two integer inputs side by side, each limited to 0 through
 * Int32.MaxValue. The constructor splits the initial value into the two inputs, and CurrentValue
 * joins them back with a pooled separator. It returns an empty string when both inputs are zero.
 */
#region Using directives

using System;
using System.ComponentModel;
using RennoRio.Forms.Param.ParamClasses;
#endregion

namespace Dialogs2
{
  [ToolboxItem(false)]
  internal class RangeNode : ParamOptionsBaseNode
  {
    #region Fields

    private System.ComponentModel.IContainer components = null;
    private DevComponents.Editors.IntegerInput integerInput1;
    private DevComponents.Editors.IntegerInput integerInput2;

    #endregion

    #region Constructors & Destructors

    public RangeNode()
      : this(null, "", "", "", StringPool.GetString(1470974), false)
    { }

    public RangeNode(DevComponents.AdvTree.Node parent, string lib, string name, string type, string valeur, bool lecture_seule)
      : base(parent, lib, name, type, valeur)
    {
      InitializeComponent();
      // A value is applied only when it splits into exactly two parts. "5-10" gives 5 and 10.
      // "x-3" gives 0 and 3, because a failed TryParse yields 0. "-3-5" splits into three parts
      // and leaves both inputs untouched.
      String[] range = valeur.Split(new Char[] { '-' });

      if (range.Length == 2)
      {
        int r = 0;
        bool b = Int32.TryParse(range[0], out r);
        int e = 0;
        bool c = Int32.TryParse(range[1], out e);
        this.integerInput1.Value = r;
        this.integerInput2.Value = e;
      }

      this.integerInput1.Enabled = !lecture_seule; //mettre le locked est source d'odieux bugs d'affichage dans la grille
      this.integerInput1.MinValue = 0;
      this.integerInput1.MaxValue = Int32.MaxValue;
      this.integerInput2.Enabled = !lecture_seule; //mettre le locked est source d'odieux bugs d'affichage dans la grille
      this.integerInput2.MinValue = 0;
      this.integerInput2.MaxValue = Int32.MaxValue;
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
        // Zero in both inputs means no range. If either input is non-zero, both are returned: for
        // example, 0 and 7 give "0", the separator, then "7".
        if (this.integerInput1.Value != 0)
          return this.integerInput1.Value.ToString() + StringPool.GetString(100433) + this.integerInput2.Value.ToString();
        else
        {
          if (this.integerInput2.Value != 0)
            return this.integerInput1.Value.ToString() + StringPool.GetString(100433) + this.integerInput2.Value.ToString();
          return "";
        }
      }
    }

    internal override void ApplyChanges()
    {
      bool b = this.integerInput1.Focus();
    }

    #endregion

    #region Event handlers
    #endregion

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.integerInput1 = new DevComponents.Editors.IntegerInput();
      this.integerInput2 = new DevComponents.Editors.IntegerInput();
      ((System.ComponentModel.ISupportInitialize)(this.integerInput1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.integerInput2)).BeginInit();
      this.SuspendLayout();
      // 
      // integerInput1
      // 
      this.integerInput1.BackgroundStyle.Class = StringPool.GetString(9244);
      this.integerInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.integerInput1.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
      this.integerInput1.Location = new System.Drawing.Point(250, 2);
      this.integerInput1.Name = StringPool.GetString(23478);
      this.integerInput1.ShowUpDown = true;
      this.integerInput1.Size = new System.Drawing.Size(80, 20);
      this.integerInput1.TabIndex = 1;
      // 
      // integerInput2
      // 
      this.integerInput2.BackgroundStyle.Class = StringPool.GetString(9244);
      this.integerInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.integerInput2.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
      this.integerInput2.Location = new System.Drawing.Point(336, 2);
      this.integerInput2.Name = StringPool.GetString(23505);
      this.integerInput2.ShowUpDown = true;
      this.integerInput2.Size = new System.Drawing.Size(80, 20);
      this.integerInput2.TabIndex = 2;
      // 
      // RangeNode
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this.integerInput2);
      this.Controls.Add(this.integerInput1);
      this.Name = StringPool.GetString(1470931);
      this.Controls.SetChildIndex(this.integerInput1, 0);
      this.Controls.SetChildIndex(this.integerInput2, 0);
      ((System.ComponentModel.ISupportInitialize)(this.integerInput1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.integerInput2)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
