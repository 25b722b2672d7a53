/*
 * Edits a code parameter with an upper-case text box and a label that shows the matching
 * description from Globals.ExternalGenTable. The constructor fills both from the initial value.
 * After a manual edit, leaving the box looks the code up again. It then clears the code, takes the
 * single matching row, or opens a FormSeekBrowse picker when several rows match. The
 * modif_manuelle flag links the key handler to the leave handler, so text set by code never starts
 * a lookup.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Forms.Param.ParamClasses;
using RennoRio.Validators;

#endregion

namespace Dialogs2
{
  [ToolboxItem(false)]
  internal class CodeLookupNode : ParamOptionsBaseNode
  {
    #region Fields

    /// <summary>
    /// Set by any key other than Return or Tab, and cleared at the start of the leave handling.
    /// </summary>
    private bool modif_manuelle;
    private System.ComponentModel.IContainer components = null;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxX1;
    private RennoRio._BaseClasses.LabelX Label;

    #endregion

    #region Constructors & Destructors

    public CodeLookupNode()
      : this(null, "", "", "", "", false)
    { }

    public CodeLookupNode(DevComponents.AdvTree.Node parent, string lib, string name, string type, string valeur, bool lecture_seule)
      : base(parent, lib, name, type, valeur)
    {
      InitializeComponent();
      textBoxX1.ReadOnly = lecture_seule; // Mettre la propriété Locked des éléments est source d'odieux bugs d'affichage dans la grille
      textBoxX1.CharacterCasing = CharacterCasing.Upper;
      textBoxX1.KeyDown += new KeyEventHandler(textBoxX1_KeyDown);
      textBoxX1.Leave += new EventHandler(TextBoxX1_Leave);
      Label.Click += new EventHandler(label_Click);
      this.textBoxX1.Text = valeur;

      if (valeur == "")
      {
        this.Label.Text = "";
      }
      else
      {
        // The code goes through Api.UnquoteSql before it is formatted into the row filter. The
        // label is filled only when exactly one row matches, so zero or several matches leave it
        // empty.
        DataRow[] lig = Globals.ExternalGenTable.Select(string.Format(StringPool.GetString(180749), Api.UnquoteSql(textBoxX1.Text)));

        if (lig.Length == 1)
          this.Label.Text = lig[0][StringPool.GetString(23616)].ToString();
        else
          this.Label.Text = "";
      }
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
        return this.textBoxX1.Text.Trim();
      }
    }

    private void textBoxX1_KeyDown(Object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Return && e.KeyCode != Keys.Tab)  // Si modifié manuellement, déclenchera traitement au leave
        modif_manuelle = true;
    }

    private void TextBoxX1_Leave(Object sender, EventArgs e)
    {
      if (!modif_manuelle)
        return;

      // The flag is cleared before any lookup, so a further Leave raised while the picker dialog
      // is open returns at once instead of running the lookup again.
      modif_manuelle = false;
      DataRow[] lignes;

      // Whitespace-only input is turned into an empty code and an empty label without querying the
      // table.
      if (this.textBoxX1.Text.Trim() == "")
      {
        this.textBoxX1.Text = "";
        this.Label.Text = "";

        return;
      }

      lignes = Globals.ExternalGenTable.Select(string.Format(StringPool.GetString(1359261), Api.UnquoteSql(this.textBoxX1.Text.Trim())));

      if (lignes.Length == 0)
      {
        this.textBoxX1.Text = "";
        this.Label.Text = "";
      }
      else if (lignes.Length == 1)
      {
        this.textBoxX1.Text = lignes[0][StringPool.GetString(107768)].ToString();
        this.Label.Text = lignes[0][StringPool.GetString(23616)].ToString();
      }
      else
      {
        // When several rows match, they are copied into an empty clone of the table's schema. That
        // clone is shown in a modal picker with an 80-pixel code column and a 360-pixel
        // description column, bound to the same columns read in the single-match case. A null
        // result clears both fields.
        DataTable tt = Globals.ExternalGenTable.Clone();

        foreach (DataRow ligne in lignes)
          tt.ImportRow(ligne);

        DataGridViewTextBoxColumn a = new DataGridViewTextBoxColumn();
        a.Width = 80;
        a.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(670383), StringPool.GetString(670383), StringPool.GetString(670383));
        a.DataPropertyName = StringPool.GetString(107768);
        a.Name = StringPool.GetString(107768);
        DataGridViewTextBoxColumn b = new DataGridViewTextBoxColumn();
        b.Width = 360;
        b.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(9685), StringPool.GetString(670392), StringPool.GetString(353387));
        b.DataPropertyName = StringPool.GetString(23616);
        b.Name = StringPool.GetString(23616);

        using (FormSeekBrowse fsb = new FormSeekBrowse(tt, a, b))
        {
          DialogResult dr = fsb.ShowDialog(Globals.ScreenWindow);

          if (fsb.result != null)
          {
            this.textBoxX1.Text = fsb.result.Code;
            this.Label.Text = fsb.result.Lib;
          }
          else
          {
            this.textBoxX1.Text = "";
            this.Label.Text = "";
          }
        }
      }
    }

    internal override void ApplyChanges()
    {
      this.textBoxX1.Focus();
    }

    #endregion

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.textBoxX1 = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.Label = new RennoRio._BaseClasses.LabelX();
      this.SuspendLayout();
      // 
      // textBoxX1
      // 
      this.textBoxX1.Border.Class = StringPool.GetString(9106);
      this.textBoxX1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.textBoxX1.Location = new System.Drawing.Point(250, 2);
      this.textBoxX1.Name = StringPool.GetString(914271);
      this.textBoxX1.Size = new System.Drawing.Size(88, 20);
      this.textBoxX1.TabIndex = 1;
      // 
      // Label
      // 
      this.Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.Label.BackgroundStyle.Class = "";
      this.Label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.Label.Location = new System.Drawing.Point(344, 2);
      this.Label.Name = StringPool.GetString(1470773);
      this.Label.Size = new System.Drawing.Size(153, 20);
      this.Label.TabIndex = 2;
      this.Label.Text = StringPool.GetString(571984);
      this.Label.UseMnemonic = false;
      // 
      // CodeLookupNode
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this.Label);
      this.Controls.Add(this.textBoxX1);
      this.Name = StringPool.GetString(1470790);
      this.Controls.SetChildIndex(this.textBoxX1, 0);
      this.Controls.SetChildIndex(this.Label, 0);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
