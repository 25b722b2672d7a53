#pragma warning disable 1591          // Disable all warnings relating to missing XML comments
#pragma warning disable 414           // Disable warning: Field "xxx" is assigned but its value is never used
#pragma warning disable 219           // Disable warning: Variable "xxx" is assigned but its value is never used
#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MercatorApi;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;

#endregion

namespace RennoRio.Forms.Accounting.AccountingDialogs
{
    public partial class AccoutingAskReevaluations : BaseForm2007
    {
        #region Variable Declarations
        private string undefaultPeriod;
        private System.ComponentModel.IContainer components = null;
        public DevComponents.DotNetBar.ButtonX ButtonCancel;
        public DevComponents.DotNetBar.ButtonX ButtonOk;
        private DevComponents.DotNetBar.PanelEx panelExLibelle;
        private System.Windows.Forms.PictureBox pictureBoxQuestion;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx journalCombo;
        internal DevComponents.DotNetBar.Controls.ComboTree accountTree;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExPerCom;

        #endregion
#region Constructor // Code NON supprimable par le générateur
/// <summary>
/// Constructeur
/// </summary>
public AccoutingAskReevaluations(string defaultPeriod)
{
	InitializeComponent();
	pictureBoxQuestion.Image=_Divers.GetSystemImageQuestion();
	_Divers.ChangeForeColor(panelExLibelle);
	this.ButtonCancel.Text=Api.Iif_langue(Globals.Langue,1);
	this.panelExLibelle.Text = _Divers.Iif_langue( Globals.Langue, "Données à saisir pour la réévaluation", "Data to open new exercice", "Dados a introduzir para a reavaliação" );

	#region DEFAULT PERIOD
	undefaultPeriod = defaultPeriod;
	this.comboBoxExPerCom.ValueMember="Period"; this.comboBoxExPerCom.DisplayMember="PeriodDescsl";
	this.comboBoxExPerCom.DataSource=Globals.CptaExercicesTable.Copy();
	byte inumPeriod;
	if(defaultPeriod!=null)
	{
		inumPeriod=0;
		if(byte.TryParse(defaultPeriod.Substring(0,3).Trim(),out inumPeriod))
			this.comboBoxExPerCom.SelectedValue=inumPeriod;
		else  undefaultPeriod=null;
	}
	#endregion

	#region TARGET
	DataSet dsBud=Api.Zselect(Globals.RepDataValue,
		"Select DISTINCT Activite from ANOUVAC2 "
		+ "where Annee=@annee order by Activite",
		new MercatorApi.MercatorSqlParam("@annee",Globals.ParamsMap["AcctCurPeriod"],System.Data.SqlDbType.Char));
	if(dsBud==null)
	{
		this.ButtonOk.Enabled=false;
		return;
	}
	Api.TrimEndDataTable(dsBud.Tables[0]);
	this.journalCombo.DisplayMember="Activite"; this.journalCombo.ValueMember="Activite";
	this.journalCombo.DataSource=dsBud.Tables[0];
	#endregion
}
#endregion

#region Dispose
/// <summary>
/// Clean up any resources being used.
/// </summary>
protected override void Dispose( bool disposing )
{
	if( disposing )
	{
		if(components != null)
			components.Dispose();
	}
	base.Dispose( disposing );
}

#endregion

#region Windows Form Designer generated code
private void InitializeComponent()
{
	this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
	this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
	this.panelExLibelle = new DevComponents.DotNetBar.PanelEx();
	this.pictureBoxQuestion = new System.Windows.Forms.PictureBox();
	this.journalCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
	this.accountTree = new DevComponents.DotNetBar.Controls.ComboTree();
	this.comboBoxExPerCom = new DevComponents.DotNetBar.Controls.ComboBoxEx();
	((System.ComponentModel.ISupportInitialize)(this.pictureBoxQuestion)).BeginInit();
	this.SuspendLayout();
	// 
	// ButtonCancel
	// 
	this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
	this.ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
	this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
	this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	this.ButtonCancel.Location = new System.Drawing.Point(171, 172);
	this.ButtonCancel.Name = "ButtonCancel";
	this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
	this.ButtonCancel.TabIndex = 5;
	this.ButtonCancel.Text = "Cancel";
	// 
	// ButtonOk
	// 
	this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
	this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
	this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
	this.ButtonOk.Location = new System.Drawing.Point(88, 172);
	this.ButtonOk.Name = "ButtonOk";
	this.ButtonOk.Size = new System.Drawing.Size(77, 24);
	this.ButtonOk.TabIndex = 4;
	this.ButtonOk.Text = "OK";
	this.ButtonOk.Click += new System.EventHandler(this.buttonOk_Click);
	// 
	// panelExLibelle
	// 
	this.panelExLibelle.AntiAlias = false;
	this.panelExLibelle.CanvasColor = System.Drawing.SystemColors.Control;
	this.panelExLibelle.Location = new System.Drawing.Point(55, 19);
	this.panelExLibelle.Name = "panelExLibelle";
	this.panelExLibelle.Size = new System.Drawing.Size(260, 36);
	this.panelExLibelle.Style.Border = DevComponents.DotNetBar.eBorderType.Sunken;
	this.panelExLibelle.Style.BorderWidth = 0;
	this.panelExLibelle.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
	this.panelExLibelle.Style.GradientAngle = 90;
	this.panelExLibelle.Style.LineAlignment = System.Drawing.StringAlignment.Near;
	this.panelExLibelle.Style.WordWrap = true;
	this.panelExLibelle.TabIndex = 0;
	// 
	// pictureBoxQuestion
	// 
	this.pictureBoxQuestion.BackColor = System.Drawing.Color.Transparent;
	this.pictureBoxQuestion.Location = new System.Drawing.Point(12, 12);
	this.pictureBoxQuestion.Name = "pictureBoxQuestion";
	this.pictureBoxQuestion.Size = new System.Drawing.Size(32, 32);
	this.pictureBoxQuestion.TabIndex = 31;
	this.pictureBoxQuestion.TabStop = false;
	// 
	// journalCombo
	// 
	this.journalCombo.DisplayMember = "Text";
	this.journalCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
	this.journalCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	this.journalCombo.FormattingEnabled = true;
	this.journalCombo.ItemHeight = 14;
	this.journalCombo.Location = new System.Drawing.Point(88, 128);
	this.journalCombo.Name = "journalCombo";
	this.journalCombo.Size = new System.Drawing.Size(80, 20);
	this.journalCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
	this.journalCombo.TabIndex = 3;
	// 
	// accountTree
	// 
	this.accountTree.BackColor = System.Drawing.SystemColors.Window;
	this.accountTree.BackgroundStyle.Class = "TextBoxBorder";
	this.accountTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
	this.accountTree.ButtonDropDown.Visible = true;
	this.accountTree.ColumnsVisible = false;
	this.accountTree.FormattingEnabled = true;
	this.accountTree.LicenseKey = "LICENSE_KEY_PLACEHOLDER";
	this.accountTree.Location = new System.Drawing.Point(88, 91);
	this.accountTree.Name = "accountTree";
	this.accountTree.Size = new System.Drawing.Size(130, 20);
	this.accountTree.TabIndex = 2;
	this.accountTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cmbPerCom_KeyUp);
	// 
	// comboBoxExPerCom
	// 
	this.comboBoxExPerCom.DisplayMember = "Text";
	this.comboBoxExPerCom.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
	this.comboBoxExPerCom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	this.comboBoxExPerCom.FormattingEnabled = true;
	this.comboBoxExPerCom.ItemHeight = 14;
	this.comboBoxExPerCom.Location = new System.Drawing.Point(88, 65);
	this.comboBoxExPerCom.Name = "comboBoxExPerCom";
	this.comboBoxExPerCom.Size = new System.Drawing.Size(130, 20);
	this.comboBoxExPerCom.TabIndex = 1;
	this.comboBoxExPerCom.SelectedIndexChanged += new System.EventHandler(this.comboBoxExPerCom_SelectedIndexChanged);
	// 
	// AccoutingAskReevaluations
	// 
	this.AcceptButton = this.ButtonOk;
	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.CancelButton = this.ButtonCancel;
	this.ClientSize = new System.Drawing.Size(338, 212);
	this.Controls.Add(this.accountTree);
	this.Controls.Add(this.comboBoxExPerCom);
	this.Controls.Add(this.journalCombo);
	this.Controls.Add(this.ButtonCancel);
	this.Controls.Add(this.ButtonOk);
	this.Controls.Add(this.panelExLibelle);
	this.Controls.Add(this.pictureBoxQuestion);
	this.DoubleBuffered = true;
	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
	this.MaximizeBox = false;
	this.MinimizeBox = false;
	this.Name = "AccoutingAskReevaluations";
	((System.ComponentModel.ISupportInitialize)(this.pictureBoxQuestion)).EndInit();
	this.ResumeLayout(false);
}
#endregion

#region Evenements
//Chargement de la liste des "yy"
private void comboBoxExPerCom_SelectedIndexChanged(object sender, EventArgs e)
{
	if (this.comboBoxExPerCom.SelectedValue != null && System.Convert.ToInt32( this.comboBoxExPerCom.SelectedValue) != 0)
	{
		DataTable dt =Api.DataTableFilter(Globals.CptaPeriodesTable, "Period <>" + this.comboBoxExPerCom.SelectedValue.ToString());
		this.accountTree.DataSource = dt ;
		this.accountTree.ValueMember = "Period";
		this.accountTree.DisplayMembers = "PeriodDescsl";
		this.accountTree.GroupingMembers = null;
		if(undefaultPeriod!=null)
		{
			this.accountTree.SelectedValue = undefaultPeriod;
			undefaultPeriod=null;
		}
		else if (dt.Rows.Count>1) this.accountTree.SelectedValue = dt.Rows[0]["Period"].ToString();
		else  this.accountTree.SelectedValue = "";
	}
	else
	{
		DataTable dt_ =Globals.CptaPeriodesTable.Copy();
		this.accountTree.DataSource = dt_;
		this.accountTree.ValueMember = "Period";
		this.accountTree.DisplayMembers = "PeriodDescsl";
		this.accountTree.GroupingMembers = "PeriodGrp";
	}
}

private void cmbPerCom_KeyUp (object sender, KeyEventArgs e)
{
	if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
	{
		this.comboBoxExPerCom.SelectedValue = 0;
		DataTable dt = Globals.CptaPeriodesTable.Copy();
		_Divers.InitComboPeriodes(dt, null);
		this.accountTree.DataSource = dt;
		this.accountTree.SelectedValue = "";
	}
}

private void buttonOk_Click(object sender, EventArgs e)
{
	if(accountTree.SelectedValue==null)
	{
		_Divers.FocusError(accountTree);
		return;
	}
	if(journalCombo.SelectedValue==null)
	{
		_Divers.FocusError(journalCombo);
		return;
	}
	DialogResult=DialogResult.OK;
}
#endregion


}
}
