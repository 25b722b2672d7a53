/*
 * Loads one parameter table for the given multiSoc value, lets the user edit it on two tab pages,
 * and saves it back as XML in one row of MC_PARAM_RIS. On load the table comes from the stored
 * row, else from a tunnel command when a tunnel exists, else from an embedded XML resource. Every
 * bindable control is bound to that single table, and its one row's state then decides whether
 * closing prompts and whether accepting writes anything. The optional customizer object gets a
 * hook after load and after close.
 */
#region USING_DIRECTIVES

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio;
using RennoRio.Interfaces;
using System.IO;
using System.Drawing;
using DevComponents.DotNetBar;
using System.Reflection;
using RennoRio.Validators;
using RennoRio.ICustomizers;

using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio._BaseClasses;
#endregion USING_DIRECTIVES

namespace RennoRio.Forms.Param
{
	public partial class ParamRisForm : BaseForm, IExternalForm
	{
		#region « Champs privés »

		/// <summary>
		/// Set only after a successful save, so the Close called by OnAcceptClick skips the
		/// unsaved-changes prompt.
		/// </summary>
		private bool _bDonneesValidees;

		/// <summary>
		/// Shared by the control bindings, the change check and the save; the change check only
		/// treats it as editable when it holds exactly one row.
		/// </summary>
		private DataTable _dtMainTable;
		private string _strMultiSoc;

		/// <summary>
		/// May be null; each hook checks it and its interface before casting.
		/// </summary>
		private object _aoCustomizer = _Divers.InstanciateObjectWithReflection(Dialogs2.StringPool.GetString(704897), Dialogs2.StringPool.GetString(704908));

		#endregion « Champs privés »

		#region « Constructeurs »

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="multiSoc"></param>
		public ParamRisForm(string multiSoc)
		{
			_strMultiSoc = multiSoc;
			InitializeComponent();

			// Skipped at design time.
			if (!Globals.DesignModeFlag)
			{
				MinimumSize = new System.Drawing.Size(435, 474);
				TouchControls.AddRange(new Control[] { tabPage1, tabPage2 });
			}

			// Iif_langue picks one of three texts by Globals.Langue; the multiSoc value is
			// appended to the title.
			Text = _Divers.Iif_langue(Globals.Langue, "Paramètres RIS", "RIS Parameters", "Parameter de la DES") + " : " + _strMultiSoc;

			tabPage1.Text = _Divers.Iif_langue(Globals.Langue, "Informations générales", "General Information", "Information générals");
			tabPage2.Text = _Divers.Iif_langue(Globals.Langue, "Autres Informations", "Other Information", "in Deutch");
			
			// Attribution des validateurs pour les zones spécifiques
			ControlValidator genTVA = ControlValidator.ValidatorNumTva(bindableTextBox4);
			ControlValidator genSIRET = ControlValidator.ValidatorNumTva(bindableTextBox5);
		}

		#endregion « Constructeurs »

		#region « Méthodes privées »

		/// <summary>
		/// Mise en route du formulaire
		/// </summary>
		/// <param name="sender">Objet appelant</param>
		/// <param name="e">Arguments associés à l'événement</param>
		private void OnFormLoad(object sender, System.EventArgs e)
		{
			// Places the buttons once before the first real resize; the arguments are not used
			// there.
			OnResize(null, null);

			DataSet dsTemp = Api.Zselect(Globals.RepDataValue, "MC_PARAM_RIS",
				new MercatorSqlParam("RIS_MULTISOC", _strMultiSoc, SqlDbType.VarChar));

			// A null result means the read failed; disabling the button panel leaves only the
			// window close, and with _dtMainTable still null no save can happen.
			if (dsTemp == null)
			{
				bleuPro1.Enabled = false;
				return;
			}

			if (dsTemp.Tables[0].Rows.Count > 0)
			{
				// The stored row keeps the whole parameter table as an XML string; if parsing
				// yields null the code falls through to the resource below.
				dsTemp = Api.DataSetFromXmlString(dsTemp.Tables[0].Rows[0]["RIS_PARAM"].ToString());

				if (dsTemp != null) _dtMainTable = dsTemp.Tables[0];
			}
			else
			{
				// No stored row: try to fetch defaults through the tunnel, then close its cursor.
				if (Globals.TunnelInstance != null)
				{
					Globals.TunnelInstance.DoCmd(string.Format("DO COSY/FONCTIONS/OL3_RIS_MULTI.FXP WITH '{0}'", Api.UnquoteFox(_strMultiSoc)), true);

					_dtMainTable = Globals.TunnelInstance.DataTableFromXml(@"SELECT * FROM CURSOR");
					Globals.TunnelInstance.DoCmd(@"USE IN 'CURSOR'");
				}
			}

			// Last fallback when neither source produced a table.
			if (_dtMainTable == null)
			{
				// Lecture d'une ressource intégrée avec les paramètres
				DataSet ds = new DataSet();
				using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
					"RennoRio.Forms.Param.RIS.ParamRisLight.xml"))
				{
					try
					{
						ds.ReadXml(stream);
					}
					catch (Exception oIX)
					{
						Dialogs.Stop(oIX.Message);
						bleuPro1.Enabled = false;
						return;
					}
				}

				_dtMainTable = ds.Tables[0];
			}

			// Only direct children of each tab page are bound; a control nested inside another
			// container would not be.
			foreach (TabPage oTabPage in tabControl1.TabPages)
			{
				foreach (Control oControl in oTabPage.Controls)
				{
					if (oControl is IBindableControl)
					{
						IBindableControl oBindable = (IBindableControl)oControl;
						oBindable.CreateBinding(_dtMainTable);
					}
				}
			}

			// Inutile de vérifier si une modif a déjà eu lieu, on est dans un Load !
			_dtMainTable.AcceptChanges();

			// code pour customiser certains comportements de certains forms
			if (this._aoCustomizer != null && this._aoCustomizer is IFormLoadCustomizer)
			{
				IFormLoadCustomizer customizer = (IFormLoadCustomizer)this._aoCustomizer;
				customizer.FormLoadCustomize(this);
			}
		}

		/// <summary>
		/// True only when nothing was saved yet, Accept is enabled, there is exactly one row, and
		/// that row is Modified since the AcceptChanges done at load.
		/// </summary>
		private bool IsTableModified()
		{
			if (_bDonneesValidees || !buttonAccept.Enabled)
			{
				return false;
			}

			if (_dtMainTable == null || _dtMainTable.Rows.Count != 1) return false;

			// Pushes the focused control's pending edit into the row so RowState reflects it.
			BindingContext[_dtMainTable].EndCurrentEdit();

			return _dtMainTable.Rows[0].RowState == DataRowState.Modified;
		}

		private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (IsTableModified())
			{
				if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
				{
					// Answering no keeps the form open.
					e.Cancel = true;
				}
			}
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// code pour customiser certains comportements de certains forms
			if (this._aoCustomizer != null && this._aoCustomizer is IFormClosedCustomizer)
			{
				IFormClosedCustomizer customizer = (IFormClosedCustomizer)this._aoCustomizer;
				customizer.FormClosedCustomize(this);
			}
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			// Fermeture
			this.Close();
		}

		private void OnAcceptClick(object sender, System.EventArgs e)
		{
			// Unchanged data closes without touching the database.
			if (!IsTableModified())
			{
				// Fermeture
				this.Close();
				return;
			}

			// Updates the existing row for this multiSoc or inserts a new one.
			const string sSql = "IF EXISTS (SELECT 1 FROM MC_PARAM_RIS WHERE RIS_MULTISOC=@RIS_MULTISOC) "
				+ "UPDATE MC_PARAM_RIS SET RIS_PARAM=@XML_DATA WHERE RIS_MULTISOC=@RIS_MULTISOC "
				+ "ELSE INSERT INTO MC_PARAM_RIS (RIS_MULTISOC, RIS_PARAM) VALUES (@RIS_MULTISOC, @XML_DATA)";

			using (SqlCommand cmd = new SqlCommand(sSql))
			{
				cmd.Parameters.Add(new SqlParameter("@XML_DATA", Api.DataTableToXmlString(_dtMainTable)));
				cmd.Parameters.Add(new SqlParameter("RIS_MULTISOC", _strMultiSoc));

				if (!Api.SqlExec(Globals.RepData, cmd))
				{
					// On failure the form stays open and the data stays unsaved.
					return;
				}
			}

			if (Globals.TunnelInstance != null && Globals.HostedInVfpFlag)
			{
				// The prefix is built from multiSoc, e.g. "A" gives "M_SCAT_RIS_A_".
				Globals.TunnelInstance.ScatterMemVar(_dtMainTable.Rows[0], "", "M_SCAT_RIS_" + _strMultiSoc + "_");
			}

			// Must precede Close so OnFormClosing sees no changes.
			_bDonneesValidees = true;

			// Fermeture
			this.Close();
		}

		/// <summary>
		/// Fonction appelée lors d'un changement de taille du formulaire
		/// </summary>
		/// <param name="sender">Objet appelant</param>
		/// <param name="e">Arguments associés à l'événement</param>
		private void OnResize(object sender, System.EventArgs e)
		{
			// Calcul automatique des positions des boutons
			buttonCancel.Left = this.Width - 285;
			// Keeps both buttons at fixed offsets from the right edge: a Width of 500 puts Cancel
			// at 215 and Accept at 347.
			buttonAccept.Left = this.Width - 153;
		}

		#endregion « Méthodes privées »
	}
}
