/*
 * Shows a modal dialog with a check-box tree of document types grouped under four categories and
 * hands the checked types back to the caller. On load, a query built from the current user and a
 * parameter value is run through Api.Zselect, and each result row becomes a node under the
 * category given by its numeric type column. The AfterCheck handler keeps the tree consistent by
 * pushing a new state down to descendants and recomputing parent and root states from their
 * children. Clicking OK walks the categories in order and fills SelectedDocuments with the checked
 * types, numbered by category position. The constructor flag only decides whether the extra check
 * box is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using MercatorTunnel;
using RennoRio;
using MercatorApi;
using RennoRio._BaseClasses;
using MercatorController;
using Globals = RennoRio.Globals;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using System.ComponentModel;
using System.Drawing;

namespace Dialogs2
{
  // ########################################################################################################################
  internal class LibraryDocumentDialog : BaseForm2007
  {
    /// <summary>
    /// Null until OK is clicked, and it stays null after Cancel or a failed load, so callers should
    /// read it only when the dialog returns DialogResult.OK.
    /// </summary>
    internal List<SelectedDocument> SelectedDocuments;
    /// <summary>
    /// Set while advTreeTypedocument_AfterCheck changes check states itself, so the AfterCheck
    /// events raised by those changes return at once instead of re-entering the handler.
    /// </summary>
    private bool m_blnRecursive;
    private System.ComponentModel.IContainer components;
    public DevComponents.DotNetBar.ButtonX ButtonCancel;
    public DevComponents.DotNetBar.ButtonX ButtonOk;
    private DevComponents.DotNetBar.PanelEx m_panelText;
    private System.Windows.Forms.PictureBox pictureImage;
    private DevComponents.AdvTree.AdvTree advTreeTypedocument;
    private DevComponents.AdvTree.Node node4;
    private DevComponents.AdvTree.NodeConnector nodeConnector1;
    private DevComponents.DotNetBar.ElementStyle elementStyle1;
    private DevComponents.AdvTree.ColumnHeader columnHeader1;
    private DevComponents.AdvTree.ColumnHeader columnHeader2;
    internal CheckBoxXReadOnly SelectAllCheckBox;
    /// <summary>
    /// The four category nodes under node4, created in Load. Slot i holds category i + 1, so a row
    /// whose category column is 2 lands in arrayNode[1], and ButtonOk_Click uses the slot order to
    /// derive GroupNumber.
    /// </summary>
    private DevComponents.AdvTree.Node[] arrayNode = new DevComponents.AdvTree.Node[4];

    #region CONSTRUCTEUR
    // ----------------------------------------------------------------------------------------
    public LibraryDocumentDialog(bool p_bFusionTypeDocument)
    {
      InitializeComponent();
      pictureImage.Image = _Divers.GetSystemImageQuestion();
      _Divers.ChangeForeColor(m_panelText);
			this.m_panelText.Text = _Divers.Iif_langue(Globals.Langue, "Choisir les types de document que vous ne souhaitez pas \xC3\xAAtre alerté en cas de clotûre dossier :", "Choose type(s) of document(s) that you do not want to be notified in case of opened file closing :", "Wählen Sie die jeweiligen Dokumenttypen, von denen Sie bei abgeschlossener Dossiers nicht benachrichtigt werden wollen :");
      this.ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
      ((System.Windows.Forms.Control)this.SelectAllCheckBox).Visible = p_bFusionTypeDocument;
			// With the check box hidden, the tree is made 30 pixels taller to use the freed space
			// below it; otherwise the check box gets its localized caption.
			if (!p_bFusionTypeDocument)
			{
        ((System.Windows.Forms.Control)this.advTreeTypedocument).Height += 30;
			}
			else
			{
        this.SelectAllCheckBox.Text 
					= _Divers.Iif_langue(Globals.Langue,
						                   "Cocher pour consulter seulement les dossiers archivés des utilisateurs concernés par votre organisation (rôle, service)",
															 "Check to consult only archived files only from users concerned by your organization (role, department)", 
                               "Markieren Sie einfach abgeschlossene Dateien von Benutzern, die mit Ihrer Anwendung (Rolle, Abteilung) betroffen sind");
			}
		}
	  #endregion // CONSTRUCTEUR

    #region CHARGEMENT TREVIEW     
    // ----------------------------------------------------------------------------------------
    private void LibraryDocumentDialog_Load(object sender, EventArgs e)
    {
      string sQuery = StringPool.GetString(1185387);
      object[] args = new object[4];
      args[0] = Globals.Langue;
      // args[1] and args[3] are either empty, which leaves their query placeholders blank, or the
      // value wrapped between two pooled fragments, so the query only gains those parts when the
      // user field or the parameter is set.
      args[1] = Globals.CurrentUser[StringPool.GetString(24301)].ToString() != ""
                ? StringPool.GetString(24320) + Globals.CurrentUser[StringPool.GetString(24301)].ToString() + StringPool.GetString(24373)
                : "";
      args[2] = Globals.CurrentUser[StringPool.GetString(24437)];
      args[3] = Globals.ParamsMap[StringPool.GetString(24077)] == ""
                ? ""
                : StringPool.GetString(24066) + Globals.ParamsMap[StringPool.GetString(24077)] + StringPool.GetString(16911);
      DataSet Ds = Api.Zselect(Globals.RepDataValue, string.Format(sQuery, args));
      // When the query yields no data set, OK and the tree are disabled so the user can only
      // cancel; the tree then stays empty and the AfterCheck handler is never attached.
      if (null == Ds)
      {
        ((System.Windows.Forms.Control)this.ButtonOk).Enabled = false;
        ((System.Windows.Forms.Control)this.advTreeTypedocument).Enabled = false; 
        return;
      }
      // BeginUpdate here and EndUpdate at the end batch all node changes into one redraw; the
      // early return above sits before it, so no update is left open.
      this.advTreeTypedocument.BeginUpdate();
      this.node4.Text = _Divers.Iif_langue(Globals.Langue, "Tous les type(s) de document(s)", "All document type(s)", "All document type(s)");

      ((System.Windows.Forms.Control)this.advTreeTypedocument).AllowDrop = false;

			this.advTreeTypedocument.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "LibelléCat","LibelléCat", "LibelléCat");
			this.advTreeTypedocument.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "LibelléTypeDocument", "TypeDocumentLabel", "LibelléTypeDocument");

      #region Creation des noeuds en fonctions des categories
      // Categories are created before the rows so every row has a parent to join; xLibTypeDoc
      // receives the 1-based category number for its label.
      for (int i = 0; i <= 3; i++)
      {
				this.arrayNode[i] = new DevComponents.AdvTree.Node(xFunctions.xLibTypeDoc("NDE", (i + 1), Globals.Langue));
        this.arrayNode[i].CheckBoxVisible = true;
        int dummy = this.node4.Nodes.Add(this.arrayNode[i]);
      } 
      #endregion // Creation des noeuds en fonctions des categories

      // ---------- Remplissage du treeview - Creation des entetes
      foreach (DataRow L in Ds.Tables[0].Rows)
      {
        // Two cells are added before Cells[0] and Cells[1] are written; those two texts are what
        // ButtonOk_Click later copies into SelectedDocument.
        DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node();
        node.CheckBoxVisible = true;
        int dummy = node.Cells.Add(new DevComponents.AdvTree.Cell());
				int dummy2 = node.Cells.Add(new DevComponents.AdvTree.Cell());

        //use the "indexor" for the cell we want to assign data
        node.Cells[0].Text = L["t_libelle_type_document"].ToString().TrimEnd();
        node.Cells[1].Text = L["t_intitule_in_backoffice"].ToString().TrimEnd();

        // The category column must hold 1 to 4 to index arrayNode; for example, a value of 4 puts
        // the node under arrayNode[3].
        int i = System.Convert.ToInt32(L["n_id_ocr_type_document"]);
        int dummy1 = this.arrayNode[i - 1].Nodes.Add(node);
      }
      this.node4.Expand();
			// The handler is attached only after filling, so building the tree runs no check
			// logic; because Load wires it here, it is attached once per load.
			this.advTreeTypedocument.AfterCheck += new DevComponents.AdvTree.AdvTreeCellEventHandler(advTreeTypedocument_AfterCheck);
      this.advTreeTypedocument.EndUpdate();
    }

    #endregion // CHARGEMENT TREVIEW

    #region MANIP CHECKSTATE
    // ----------------------------------------------------------------------------------------
    private void advTreeTypedocument_AfterCheck(object sender, DevComponents.AdvTree.AdvTreeCellEventArgs e)
    {
      // Runs the steps below once per user click; the nested AfterCheck events caused by setting
      // CheckState are ignored through m_blnRecursive, which is reset at the end.
      if (!this.m_blnRecursive)
      {
        this.m_blnRecursive = true;
        bool m_blnTemp = false;
        if (e.Cell.CheckState != CheckState.Indeterminate)
        {
          // e.Cell.Parent is the node whose box changed. Its state is copied to its children,
          // grandchildren and great-grandchildren, which covers the root, categories and
          // documents; an Indeterminate state is not pushed down.
          foreach (DevComponents.AdvTree.Node node2 in e.Cell.Parent.Nodes)
          {
            node2.CheckState = e.Cell.CheckState;

            foreach (DevComponents.AdvTree.Node node1 in node2.Nodes)
            {
              node1.CheckState = e.Cell.CheckState;
              foreach (DevComponents.AdvTree.Node node0 in node1.Nodes)
              {
                node0.CheckState = e.Cell.CheckState;
              }
            }
          }
        }
        if (e.Cell.CheckState != CheckState.Indeterminate)
        {
          // Recomputes the direct parent from its children: any child that differs from the new
          // state makes it Indeterminate, otherwise it takes that state. For example, checking the
          // last unchecked document of a category makes the category Checked.
          if (e.Cell.Parent.Parent != null)
          {
            m_blnTemp = false;
            foreach (DevComponents.AdvTree.Node nid in e.Cell.Parent.Parent.Nodes)
            {
              if (nid.CheckState != e.Cell.CheckState)
              {
                e.Cell.Parent.Parent.CheckState = CheckState.Indeterminate;
                m_blnTemp = true; 
                break;
              }
            } 
            if (m_blnTemp == false)
            {
              e.Cell.Parent.Parent.CheckState = e.Cell.CheckState;
            }
          }
        }
        if (e.Cell.Parent.Parent != null)
        {
          // Only a document change needs this second pass, because its category was just
          // recomputed. The root takes the common state of the four categories or Indeterminate;
          // for example, Checked, Checked, Unchecked, Checked gives Indeterminate. A category
          // change already updated the root in the step above.
          if (e.Cell.Parent.Parent != this.node4)
          {
            var m_blnTemp2 = false;
            var statetemp = this.arrayNode[0].CheckState;
            foreach (DevComponents.AdvTree.Node node1 in this.arrayNode)
            {
              if (node1.CheckState != statetemp)
              {
                this.node4.CheckState = CheckState.Indeterminate;
                m_blnTemp2 = true; 
                break;
              }
            } 
            if (m_blnTemp2 == false)
            {
              this.node4.CheckState = statetemp;
            }
          }
        }
        this.m_blnRecursive = false;
      }
    }

    #endregion // MANIP CHECKSTATE

    #region GETTER
    // ----------------------------------------------------------------------------------------
    private void ButtonOk_Click(object sender, EventArgs e)
    {
      // Only direct children of the categories are collected, in category order, and partially
      // checked nodes are skipped. i counts categories from 1, so a checked type under
      // arrayNode[2] gets GroupNumber 3. Setting DialogResult afterwards closes the modal dialog.
      this.SelectedDocuments = new List<SelectedDocument>();
      int i = 1; 
      foreach (DevComponents.AdvTree.Node n in this.arrayNode)
      {
        foreach (DevComponents.AdvTree.Node n1 in n.Nodes)
        {
          if (n1.CheckState == CheckState.Checked)
          {
            this.SelectedDocuments.Add(new SelectedDocument(n1.Cells[0].Text, n1.Cells[1].Text, i));
          } 
        }
        i++;
      }
      ((System.Windows.Forms.Form)this).DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    #endregion // GETTER

    #region DISPOSE  
    // ----------------------------------------------------------------------------------------
    protected override void Dispose(bool disposing)
    {
      // components is disposed only on an explicit dispose; base.Dispose then releases the form
      // itself.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion // DISPOSE 

    #region INITIALISATION
    // ----------------------------------------------------------------------------------------
    private void InitializeComponent()
    {
      this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
      this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
      this.m_panelText = new DevComponents.DotNetBar.PanelEx();
      this.pictureImage = new System.Windows.Forms.PictureBox();
      this.advTreeTypedocument = new DevComponents.AdvTree.AdvTree();
      this.columnHeader1 = new DevComponents.AdvTree.ColumnHeader();
      this.columnHeader2 = new DevComponents.AdvTree.ColumnHeader();
      this.node4 = new DevComponents.AdvTree.Node();
      this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
      this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
      this.SelectAllCheckBox = new CheckBoxXReadOnly();
      ((System.ComponentModel.ISupportInitialize)this.pictureImage).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.advTreeTypedocument).BeginInit();
      this.SuspendLayout();
      // 
      // ButtonCancel
      // 
      this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
      this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.ButtonCancel.Location = new System.Drawing.Point(256, 384);
      this.ButtonCancel.Name = StringPool.GetString(8806);
      this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
      this.ButtonCancel.TabIndex = 3;
      this.ButtonCancel.Text = StringPool.GetString(8831);
      // 
      // ButtonOk
      // 
      this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
      this.ButtonOk.Location = new System.Drawing.Point(173, 384);
      this.ButtonOk.Name = StringPool.GetString(8846);
      this.ButtonOk.Size = new System.Drawing.Size(77, 24);
      this.ButtonOk.TabIndex = 2;
      this.ButtonOk.Text = StringPool.GetString(8863);
      this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
      // 
      // m_panelText
      // 
      this.m_panelText.AntiAlias = false;
      this.m_panelText.CanvasColor = System.Drawing.SystemColors.Control;
      this.m_panelText.Location = new System.Drawing.Point(55, 19);
      this.m_panelText.Name = StringPool.GetString(22087);
      this.m_panelText.Size = new System.Drawing.Size(342, 36);
      this.m_panelText.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.m_panelText.Style.BorderWidth = 0;
      this.m_panelText.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.m_panelText.Style.GradientAngle = 90;
      this.m_panelText.Style.LineAlignment = System.Drawing.StringAlignment.Near;
      this.m_panelText.Style.WordWrap = true;
      this.m_panelText.TabIndex = 4;
      // 
      // pictureImage
      // 
      this.pictureImage.BackColor = System.Drawing.Color.Transparent;
      this.pictureImage.Location = new System.Drawing.Point(12, 12);
      this.pictureImage.Name = StringPool.GetString(22106);
      this.pictureImage.Size = new System.Drawing.Size(32, 32);
      this.pictureImage.TabIndex = 21;
      this.pictureImage.TabStop = false;
      // 
      // advTreeTypedocument
      // 
      this.advTreeTypedocument.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
      this.advTreeTypedocument.AllowDrop = true;
      this.advTreeTypedocument.BackColor = System.Drawing.SystemColors.Window;
      this.advTreeTypedocument.BackgroundStyle.Class = StringPool.GetString(586908);
      this.advTreeTypedocument.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.advTreeTypedocument.Columns.Add(this.columnHeader1);
      this.advTreeTypedocument.Columns.Add(this.columnHeader2);
      this.advTreeTypedocument.ColumnsVisible = false;
      this.advTreeTypedocument.GridColumnLines = false;
      this.advTreeTypedocument.LicenseKey = StringPool.GetString(22605);
      this.advTreeTypedocument.Location = new System.Drawing.Point(55, 75);
      this.advTreeTypedocument.Name = StringPool.GetString(586935);
      this.advTreeTypedocument.Nodes.AddRange(new DevComponents.AdvTree.Node[] { this.node4 });
      this.advTreeTypedocument.NodesConnector = this.nodeConnector1;
      this.advTreeTypedocument.NodeStyle = this.elementStyle1;
      this.advTreeTypedocument.PathSeparator = StringPool.GetString(586950);
      this.advTreeTypedocument.Size = new System.Drawing.Size(393, 245);
      this.advTreeTypedocument.Styles.Add(this.elementStyle1);
      this.advTreeTypedocument.TabIndex = 0;
      this.advTreeTypedocument.Text = StringPool.GetString(586935);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Name = StringPool.GetString(991587);
      this.columnHeader1.Text = "LibelléCat";
      this.columnHeader1.Width.Absolute = 130;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Name = StringPool.GetString(991614);
      this.columnHeader2.Text = "LibelléTypeDocument";
      this.columnHeader2.Width.Absolute = 220;
      // 
      // node4
      // 
      this.node4.CheckBoxVisible = true;
      this.node4.DataKeyString = StringPool.GetString(1185657);
      this.node4.Expanded = true;
      this.node4.Name = StringPool.GetString(1185664);
      this.node4.Text = "All document type(s)";
      // 
      // nodeConnector1
      // 
      this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
      // 
      // elementStyle1
      // 
      this.elementStyle1.Class = "";
      this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.elementStyle1.Name = StringPool.GetString(587077);
      this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
      // 
      // SelectAllCheckBox
      // 
      this.SelectAllCheckBox.BackgroundStyle.Class = "";
      this.SelectAllCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.SelectAllCheckBox.Location = new System.Drawing.Point(55, 338);
      this.SelectAllCheckBox.Name = StringPool.GetString(1185679);
      this.SelectAllCheckBox.Size = new System.Drawing.Size(241, 23);
      this.SelectAllCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.SelectAllCheckBox.TabIndex = 1;
      this.SelectAllCheckBox.Text = "Markieren Sie einfach abgeschlossene Dateien von Benutzern, die mit Ihrer Anwendung (Rolle, Abteilung) betroffen sind";
      // 
      // LibraryDocumentDialog
      // 
      this.AcceptButton = this.ButtonOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.ButtonCancel;
      this.ClientSize = new System.Drawing.Size(507, 429);
      this.Controls.Add(this.SelectAllCheckBox);
      this.Controls.Add(this.advTreeTypedocument);
      this.Controls.Add(this.ButtonCancel);
      this.Controls.Add(this.ButtonOk);
      this.Controls.Add(this.m_panelText);
      this.Controls.Add(this.pictureImage);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = StringPool.GetString(1185749);
      this.Load += new System.EventHandler(this.LibraryDocumentDialog_Load);
      ((System.ComponentModel.ISupportInitialize)this.pictureImage).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.advTreeTypedocument).EndInit();
      this.ResumeLayout(false);
    }
    #endregion // INITIALISATION

    #region REPONSE BINDING DEMANDE
    /// <summary>
    /// One checked document type as returned to the caller. Code is the type label from the first
    /// cell, Description is the back-office title from the second, and GroupNumber is the 1-based
    /// category position.
    /// </summary>
    internal class SelectedDocument
    {
      internal string Code;
      internal string Description;
      internal int GroupNumber;
      public SelectedDocument(string argsCode, string argsDescription, int argnGroupNumber)
      {
        this.Code = argsCode;
        this.Description = argsDescription;
        this.GroupNumber = argnGroupNumber;
      }
    } 
    #endregion // REPONSE BINDING DEMANDE
  } // System.Windows.Forms.Form
} //namespace Dialogs2
