/*
 * Property-grid modal editors for reporting objects. One edits a report row's SQL request in a
 * dialog hosting an editor control loaded by reflection, and the text must compile before it is
 * accepted. The other opens the layout designer on the report's dataset. TextBlockEditor raises
 * the static editorIsLoading flag before showing ScriptEditorForm, and the form lowers it in its
 * Shown handler, so any edit call arriving in between returns the value unchanged.
 * ScriptEditorForm writes the compiled identifier and bytes back into the DataRow it was given,
 * and ColumnDescriptor2 turns loosely typed values into read-only column settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Management;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using Microsoft.Win32;
using DevComponents.DotNetBar;

using MercatorApi;
using RennoRio;
using RennoRio.Interfaces;
using RennoRio.Forms.Reporting;
using RennoRio.Forms.Reporting.ReportingClasses;


namespace Dialogs2 {
	/// <summary>
	/// Read-only holder whose four fields are set once by the constructor from untyped values.
	/// </summary>
	internal class ColumnDescriptor2 {
		string code;
		bool visible;
		string caption;
		int width;

		public ColumnDescriptor2(object code, object visible, object caption, object width) {
			// Codes are right-padded to 10 characters, so "ID" becomes "ID" plus eight spaces;
			// longer codes are kept whole. A null code throws on ToString.
			this.code = code.ToString().PadRight(10);
			// Convert.ToBoolean and Convert.ToInt32 throw on values they cannot parse, such as
			// "yes" or "abc".
			this.visible = Convert.ToBoolean(visible);
			this.caption = caption.ToString();
			this.width = Convert.ToInt32(width);
			}

		internal string Code {
			get { return code; }
			}

		internal bool Visible {
			get { return visible; }
			}

		internal string Caption {
			get { return caption; }
			}

		internal int Width {
			get { return width; }
			}  
		}


	internal class TextBlockEditor : UITypeEditor {



		//---------------------------------------------------------
		/// <summary>
		/// Constructeur d'un objet de type TextBlockEditor
		/// </summary>
		public TextBlockEditor()
			: base() {
			}




		/// <summary>
		/// Modal makes the property grid show an ellipsis button whose click calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
			}


		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {

			// The flag is raised below and lowered only when ScriptEditorForm is shown; while it
			// is up, every call returns the value untouched.
			if (RennoRio.MovableControls.Tools.MovableStatic.editorIsLoading) return value;

			// context.Instance must be a ReportingExposer, otherwise the cast throws.
			System.Data.DataRow dr = ((RennoRio.Forms.Reporting.ReportingClasses.ReportingExposer)context.Instance).Record; // ligne de description de l'objet (en cours d'édition)


			// Pas d'edition de requete SQL Mercator si c'est une requete déportée
			if (dr["reportingsqlrequest"].ToString().StartsWith(globdef._prefixeAlterTableDbName)) return value;


			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			Form fen = _Divers.GetTopForm();

			ReportingForm reportingForm;
			if (fen != null && fen is ReportingForm) {
				reportingForm = (ReportingForm)fen;
				if (reportingForm.VisibleEditor != null) {
					// Only done when the top form is a ReportingForm with a visible editor.
					Api.SmartReplace(dr, "reportingsqlrequest", reportingForm.VisibleEditor.Text); //il faut sauvegarder immédiatement dans l'objet car aucune garantie que l'on est pas en ligne actuellement (et qui utilise l'objet)...
					}
				}

			// A non-string value becomes null here, which skips the dialog and returns the
			// original value.
			string valeur = value as string;
			// An empty value is replaced by the text of an embedded resource used as a starting
			// template.
			if (valeur == "") {
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.idexml.xml");
				StreamReader rd = new StreamReader(stream);
				valeur = rd.ReadToEnd();
				rd.Close();
				stream.Close();
				}

			if (edSvc != null && valeur != null) {
				RennoRio.MovableControls.Tools.MovableStatic.editorIsLoading = true; // on lève le drapeau
				
				// The row is passed so the form's OK handler can store the compiled id and bytes
				// in it.
				using (ScriptEditorForm frm = new ScriptEditorForm(dr)) {
					frm.EditorText = valeur;
					// On OK the editor text is returned, which may be "" when the OK handler
					// cleared blank text; Cancel falls through to the old value.
					if (edSvc.ShowDialog(frm) == DialogResult.OK) {
						return frm.EditorText;
						}
					}
				}
			// Also reached when the host provides no IWindowsFormsEditorService.
			return value; // can be used to return the old value
			}
		}


	/// <summary>
	/// Without the reflected editor, OK and the check button are disabled, leaving only Cancel.
	/// </summary>
	internal class ScriptEditorForm : RennoRio._BaseClasses.BaseForm {
		IEditor editeur;
		System.Data.DataRow dr;

		#region initialisations & libérations

		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.ButtonX button1;
		private DevComponents.DotNetBar.ButtonX button2;
		private DevComponents.DotNetBar.ButtonX buttonCheckRequete;
		private System.Windows.Forms.SplitContainer splitContainer1;
		internal System.Windows.Forms.TextBox resultBox;

		//---------------------------------------------------------
		/// <summary>
		/// Constructeur d'un objet de type ScriptEditorForm
		/// </summary>
		public ScriptEditorForm(System.Data.DataRow dr)
			: base() {
			this.dr = dr;
			InitializeComponent();
			// Returns null when the type cannot be created, which selects the else branch.
			object objetIdePropre=_Divers.InstanciateObjectWithReflection("RennoRio.Mercator.mercatoride", "MercatorSqlEditor.IDEPropre");
			if (objetIdePropre !=null) {
				editeur = (IEditor)objetIdePropre;
				editeur.Dock = DockStyle.Top;
				editeur.Location = new System.Drawing.Point(0, 0);
				editeur.Name = "mercatoride";
				editeur.Size = new System.Drawing.Size(284, 223);
				editeur.TabIndex = 0;

				editeur.Dock = DockStyle.Fill;
				splitContainer1.Panel1.Controls.Add((Control) editeur);
				}
			else {
				button2.Enabled = false;
				buttonCheckRequete.Enabled = false;
				}

			button1.Text = Api.Iif_langue(Globals.Langue, 1);
			buttonCheckRequete.Tooltip = RennoRio._Divers.Iif_langue(Globals.Langue, "Essayer la vérification de la syntaxe de cet objet", "Try to check this object syntax", "Testar a verificação da sintaxe deste objeto.");
			}

		internal string EditorText {
			get { return editeur.Text; }
			// The setter ignores values when no editor was loaded.
			set {
				if (editeur != null) {
					editeur.Text = value;
					}
				}
			}

			

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		private void InitializeComponent() {
			this.button1 = new DevComponents.DotNetBar.ButtonX();
			this.button2 = new DevComponents.DotNetBar.ButtonX();
			this.buttonCheckRequete = new DevComponents.DotNetBar.ButtonX();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.resultBox = new System.Windows.Forms.TextBox();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.Location = new System.Drawing.Point(329, 472);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 2;
			this.button1.Text = "Annuler";
			// 
			// button2
			// 
			this.button2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.button2.Location = new System.Drawing.Point(248, 472);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 23);
			this.button2.TabIndex = 1;
			this.button2.Text = "OK";
			this.button2.Click += new System.EventHandler(this.ButtonOk_Click);
			// 
			// buttonCheckRequete
			// 
			this.buttonCheckRequete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCheckRequete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCheckRequete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonCheckRequete.Image = Resources2.calculatoraccept16;
			this.buttonCheckRequete.Location = new System.Drawing.Point(12, 472);
			this.buttonCheckRequete.Name = "buttonCheckRequete";
			this.buttonCheckRequete.Size = new System.Drawing.Size(25, 25);
			this.buttonCheckRequete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonCheckRequete.TabIndex = 7;
			this.buttonCheckRequete.Click += new System.EventHandler(this.buttonCheckRequete_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.Location = new System.Drawing.Point(1, 2);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.resultBox);
			this.splitContainer1.Size = new System.Drawing.Size(649, 453);
			this.splitContainer1.SplitterDistance = 398;
			this.splitContainer1.TabIndex = 8;
			// 
			// resultBox
			// 
			this.resultBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.resultBox.Location = new System.Drawing.Point(7, 7);
			this.resultBox.Multiline = true;
			this.resultBox.Name = "textBox1";
			this.resultBox.ReadOnly = true;
			this.resultBox.Size = new System.Drawing.Size(636, 37);
			this.resultBox.TabIndex = 4;
			this.resultBox.TabStop = false;
			// 
			// ScriptEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(651, 504);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.buttonCheckRequete);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ReportingMercatorSQLEditor";
			this.ShowIcon = false;
			this.Shown += new System.EventHandler(this.ReportingMercatorSQLEditor_Shown);
			this.Resize += new System.EventHandler(this.ReportingMercatorSQLEditor_Resize);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

			}

		private void ReportingMercatorSQLEditor_Resize(object sender, EventArgs e) {
			// Centres the buttons: with a width of 651, 651/2 = 325, so OK sits at x = 240 and
			// Cancel at x = 341, both 66 pixels above the bottom.
			button2.Location = new System.Drawing.Point(this.Width / 2 - 85, this.Height - 66);
			button1.Location = new System.Drawing.Point(this.Width / 2 + 16, this.Height - 66);
			}

		#endregion

		//-----------------------------------------------------
		/// <summary>
		/// Permet de tester la requête écrite dans le mercatoride
		/// </summary>
		private void buttonCheckRequete_Click(object sender, EventArgs e) {
			string strErreurCompileMercator="";
			string idProvisoire="";
			byte[] code= new byte[0];
			// Passing false returns errors in the string instead of a popup; the id and bytes are
			// discarded because this only checks.
			TryCompile(EditorText, false, ref strErreurCompileMercator, ref idProvisoire, ref code);
			// An unchanged empty error string means compilation succeeded.
			if (strErreurCompileMercator=="") {
				resultBox.Text="";
				RennoRio.Dialogs.Stop("La requête ne semble pas poser de problème");
				return;
				}
			resultBox.Text=strErreurCompileMercator;
			}

		/// <summary>
		/// Bouton Ok du compilateur
		/// </summary>
		private void ButtonOk_Click(object sender, EventArgs e) {
			string strErreurCompileMercator="";
			string idProvisoire="";
			byte[] code= new byte[0];

			// Text made only of spaces and line breaks counts as empty and is accepted without
			// compiling; tabs are not stripped, so they make text non-empty. The compiled columns
			// of the row are left as they were.
			if (EditorText.Replace("\r", "").Replace("\n", "").Replace(" ", "").Trim()=="") {
				EditorText="";
				this.DialogResult=DialogResult.OK;
				this.Close();
				return;
				}

			// On success the id and bytes go into the row before closing; on failure the dialog
			// stays open and shows the errors.
			if (TryCompile(EditorText, false, ref strErreurCompileMercator, ref idProvisoire, ref code)) {
				this.dr["reportingsqlrequestcode"]=idProvisoire;
				this.dr["reportingsqlrequestcodecompilee"]=code;
				this.DialogResult=DialogResult.OK;
				this.Close();
				return;
				}

			resultBox.Text=strErreurCompileMercator;
			}

		/// <summary>
		/// Cette méthode permet de compiler une requête Mercator
		/// </summary>
		internal static bool TryCompile(string sqlRequest, bool showCompilationError, ref string msgErrors, ref string idProvisoire, ref byte[] assBytes) {
			// The prefix may appear anywhere in the text, because IndexOf is used rather than
			// StartsWith.
			if (sqlRequest.IndexOf(globdef._prefixeAlterTableDbName)==-1) {
				msgErrors=RennoRio._Divers.Iif_langue(Globals.Langue, "La requête doit commencer par un commentaire plaçant l'identifiant unique", "The request has to start whith an comment showing the unique identificator", "8451") + ".";
				return false;
				}
			// The id is the first 36 characters of Api.Xsha1's result for the text before
			// substitution, lower-cased, so identical text always yields the same id.
			idProvisoire=Api.Xsha1(sqlRequest).Substring(0, 36).ToLower();
			// Every occurrence of the prefix is replaced by the temporary prefix followed by the
			// id, and that rewritten text is what gets compiled.
			sqlRequest=sqlRequest.Replace(globdef._prefixeAlterTableDbName , globdef._prefixeAlterTableMercatorCodeTemp + idProvisoire);

			MercatorCompiler.MercatorCompilerResult mercatorCompilerResult= MercatorCompiler.MercatorCompiler.CompileToBytes(sqlRequest, "");
			if (mercatorCompilerResult.IsOk) {
				assBytes=mercatorCompilerResult.Assembly;
				return true;
				}

			// erreur de compilation mercator
			if (showCompilationError) {
				object fen=_Divers.InstanciateObjectWithReflection("RennoRio.Mercator.mercatoride", "MercatorSqlEditor.resultatscompile");
				if (fen!=null) {
					IEditorResultsForm frm=(IEditorResultsForm)fen;
					frm.PassParam(sqlRequest, mercatorCompilerResult.MsgErrors);
					((IExternalModalForm)frm).ShowDialog(Globals.ScreenWindow);
					frm.Dispose();
					}
				}
			else {
				msgErrors=mercatorCompilerResult.MsgErrors;
				}
			return false;
			}

		/// <summary>
		/// Lowers the flag raised by TextBlockEditor.EditValue, re-enabling edits.
		/// </summary>
		private void ReportingMercatorSQLEditor_Shown(object sender, EventArgs e) {
			RennoRio.MovableControls.Tools.MovableStatic.editorIsLoading=false; // on abaisse le drapeau...
			}

		}


	/// <summary>
	/// Classe de gestion de l'interface d'edition de layout utilisé en Reporting (ReportingLayoutEditor)
	/// </summary>
	internal class LayoutEditor : UITypeEditor {



		//---------------------------------------------------------
		/// <summary>
		/// Constructeur d'un objet de type ReportingLayoutEditor
		/// </summary>
		public LayoutEditor()
			: base() {
			}



		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
			}


		/// <summary>
		/// The form is reached through the exposer's reportingForm field, and all later reads use
		/// its CurrentRow.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			ReportingForm reportingForm= ((RennoRio.Forms.Reporting.ReportingClasses.ReportingExposer)context.Instance).reportingForm;

			// Pas d'edition de layout si le dataset est une requete déportée
			if (reportingForm.CurrentRow["reportingsqlrequest"].ToString().StartsWith(globdef._prefixeAlterTableDbName)) return value;

			System.Data.DataSet _ds;
			string _ident= reportingForm.CurrentRow["reportingident"].ToString();
			// Datasets are cached by reportingident; on a miss, RunReport builds the dataset and
			// adds it to the cache.
			if (reportingForm.DataSetCache.ContainsKey(_ident)) {
				_ds= reportingForm.DataSetCache[_ident];
				}
			else {
				_ds= reportingForm.RunReport(reportingForm.CurrentRow, true); // nb cette methode ajoute automatiquement le dataset au dictionnaire
				}

			// Pas d'edition de layout si il n'y a pas de dataset
			if (_ds==null || (_ds.Tables.Count == 0)) return value;

			// A customizer implementing IReportDesignBlocker can veto design for this row and
			// dataset by returning true.
			object customObj=ReportingTools.GetCustomizer(reportingForm.CurrentRow);
			if (customObj != null && customObj is RennoRio.ICustomizers.IReportDesignBlocker) {
				if (((RennoRio.ICustomizers.IReportDesignBlocker)customObj).ReportDesignBlock(reportingForm.CurrentRow, _ds)) return value;
				}

			// The visible editor is disabled for the duration of the designer call and re-enabled
			// right after it.
			reportingForm.VisibleEditor.Enabled=false;

			Dictionary<string, object> dico=null; // Le dictionnaire de resources (il ne sera pas utilise dans la plupart des cas)
			// Only fusion-enabled rows pass Globals.DepotDefault under the key "MasterDataSetXML";
			// other rows pass a null dictionary.
			if (Convert.ToBoolean(reportingForm.CurrentRow["isfusionable"])) { // on va passer les parametres de fusion sous forme d'un dictionnaire en resource
				dico=new Dictionary<string,object>();
				dico.Add("MasterDataSetXML", Globals.DepotDefault);
				}

			// The layout XML column is language-specific: its name is "reportinglayoutxml"
			// followed by Globals.Langue.
			string editeXML= RennoRio.Reporting.ReportingStatic.MainReportingInstance.EditLayout(reportingForm.CurrentRow["reportinglayoutxml"+Globals.Langue].ToString(), reportingForm.CurrentRow["reportinglayoutname"].ToString(), _ds, dico);
			reportingForm.VisibleEditor.Enabled=true;

			// on met à jour la valeur dans objeteditorform
			if (editeXML != reportingForm.CurrentRow["reportinglayoutname"].ToString()) reportingForm.CurrentRow["reportinglayoutname"]=editeXML;

			return editeXML; 
			}

		}
	}
