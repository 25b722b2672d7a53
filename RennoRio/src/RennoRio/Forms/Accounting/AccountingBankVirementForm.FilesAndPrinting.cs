/*
 * Handles the output side of the payment-order form: writing and checking payment XML files,
 * stamping the paid orders in the database, building report data and opening the form. A process
 * click validates and saves the grid, builds file descriptors with one of two builders, and hands
 * them to IsaGo.Upload. CreateXmlFile is the per-file step: subscribers may cancel it, then the
 * file is written, checked against an XSD and tied to orders updated in one transaction.
 * ShowStatic loads orders, reshapes their account columns, and either brings an open form of the
 * same mode to the front or creates one.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using MercatorApi;
using static MercatorApi.Api;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.Validators;
using RennoRio.Forms.Accounting.AccountingIsaGo;
using RennoRio.Forms.Accounting.AccountingClasses;
using RennoRio.Reporting;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankVirementForm : BaseForm, IEditMenuNew,IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// Subscribers can inspect each file before it is written and cancel it; they are stored in
		/// the beforeCreateFile delegate field.
		/// </summary>
		public event BeforeCreateFileEventHandler BeforeCreateFile
		{
			add { beforeCreateFile += value; }
			remove { beforeCreateFile -= value; }
		}

		/// <summary>
		/// Returns true only when the file exists, passes the XSD check (unless xsd is none), and
		/// every entry of dic (key: order number, value: account value) is updated in one committed
		/// transaction. On the false paths after writing, no file is left at filename: a file that
		/// fails validation is moved aside and a failed update deletes it.
		/// </summary>
		private bool CreateXmlFile(string tableName,string filename,StringBuilder fileContent,Dictionary<string, string> dic,XsdEnum xsd)
		{
			if (beforeCreateFile != null)
			{
				BeforeCreateFileEventArgs args = new BeforeCreateFileEventArgs(tableName, filename, fileContent, xsd);
				beforeCreateFile(this, args);
				if (args.Cancel)
					return false;
			}
			StrToFile(fileContent.ToString(), filename);
			
			// Checks existence because a failed write by StrToFile is only detected here.
			if (!File.Exists(filename))
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur lors de la création du fichier ", "Error when creating ", "Error when creating ") + tableName + " file : " + filename, this);
				return false;
			}

			if (xsd != XsdEnum.none)
			{
				XmlValidateRet v = XmlValidate(filename, xsd);
				if (v.ListExceptions.Count != 0)
				{
					StringBuilder sb = new StringBuilder();
					sb.AppendLine(_Divers.Iif_langue(Globals.Langue, "Erreur lors de la validation du fichier ", "Error when checking ", "Error when checking ") + tableName + " file : " + filename);
					sb.AppendLine();
					foreach (var item in v.ListExceptions)
					{
						sb.Append(item.Message);
						sb.Append(" ; " + _Divers.Iif_langue(Globals.Langue, "Ligne", "Line", "Line") + " : " + item.LineNumber + " ; " + _Divers.Iif_langue(Globals.Langue, "Colonne", "Row", "Colonne") + " : " + item.LinePosition);
						// Puts a line break between messages but not after the last one.
						if (item != v.ListExceptions[v.ListExceptions.Count - 1])
							sb.AppendLine();
					}

					// The invalid file is renamed to a .rejected.xml sibling, replacing any
					// earlier one; move errors are ignored so the error dialog still appears.
					string backupFile = ForceExt(filename, ".rejected.xml");
					try
					{
						if (File.Exists(backupFile))
							File.Delete(backupFile);
						File.Move(filename, backupFile);
					}
					catch { }

					Dialogs.Stop(sb.ToString(), this);

					return false;
				}
			}

			bool successUpdate = false;

			using (MercatorSqlConnection cnn = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
				if (cnn.Connection != null)
				{
					using (SqlTransaction tran = cnn.Connection.BeginTransaction())
					{
						// Every order in dic also gets fmdt set to today's date.
						using (SqlCommand cmd = new SqlCommand("UPDATE " + tableName + " SET crdepivbancaire=@crdepivbancaire, fmdt=@fmdt WHERE odno=@odno", cnn.Connection, tran))
						{

							// Starts true, so an empty dic commits an empty transaction and
							// returns true, while a null connection leaves it false and the file
							// is deleted.
							successUpdate = true;

							foreach (var item in dic)
							{
								// Clears the parameters so one command can be reused for each
								// order.
								cmd.Parameters.Clear();
								cmd.Parameters.AddWithValue("@crdepivbancaire", item.Value).SqlDbType = SqlDbType.Char;
								cmd.Parameters.AddWithValue("@odno", item.Key).SqlDbType = SqlDbType.Char;
								SqlParameter param3 = cmd.Parameters.AddWithValue("@fmdt", DateTime.Today);
								// The first failed update stops the loop and everything is rolled
								// back, so either all orders are stamped or none.
								if (!Api.SqlExec(cmd))
								{
									successUpdate = false;
									break;
								}
							}

							if (successUpdate)
								tran.Commit();
							else
								Api.SafeRollback(tran);
						}
					}
					cnn.Connection.Close();
				}
			}

			if (successUpdate == false)
			{
				try
				{
					File.Delete(filename);
				}
				catch { }
				return false;
			}

			return true;
		}

		private void OnProcessClick(object sender, EventArgs e)
		{
			if (virementTable.Rows.Count == 0)
				return;

			// Stops before saving when any row fails validation.
			if (!ValidateRows())
				return;

			// If saving fails, the row state is refreshed and no file is built from unsaved data.
			if (HasUnsavedChanges() && !SaveChanges(true))
			{
				UpdateRowState();
				return;
			}

			List<AccountingClasses.XmlFileDescriptor> lst;
			// Version 830 or later with PmtFileVersion "13_V2" selects the second builder; any
			// other setting uses the first.
			if (Globals.VersionNumber >= 830 && Globals.ParamsMap["PmtFileVersion"] == "13_V2")
				lst = BuildVirementXmlFiles2(true);
			else
				lst = BuildVirementXmlFiles(true);

			if (lst.Count>0)
			{
				RennoRio.Forms.Accounting.AccountingIsaGo.IsaGo.Upload(lst);
			}

		}

		private void OnEndKeyDown(object sender, KeyEventArgs e)
		{
			// Only a plain End key, with no modifiers, presses the lock button, and only while it
			// is enabled.
			if (e.KeyCode == Keys.End && e.Modifiers == Keys.None)
			{
				if (lockButton.Enabled)
					lockButton.PerformClickInButton();
			}
		}

		public DataSet DataSourceForReport
		{
			get
			{
				// Works on copies, so changes for the report leave the grid and the bank data
				// unchanged.
				DataSet dsForReport = new DataSet();
				dsForReport.Tables.Add(virementTable.Copy());
				dsForReport.Tables.Add(bankDataSet.Tables[1].Copy());
				dsForReport.Tables[0].TableName = "ordre_de_paiement";
				dsForReport.Tables[1].TableName = "fnc_TableCommittente";

				// In sepa mode, orders show ribReal as cd-rib, and bank rows whose cd-rib has a
				// valid check digit are turned into an IBAN.
				if (Globals.ParamsMap["PmtKoFormat"] == "sepa")
				{
					foreach (DataRow row in dsForReport.Tables[0].Rows)
					{
						row["cd-rib"] = row["ribReal"];
					}

					foreach (DataRow row in dsForReport.Tables[1].Rows)
					{
						if (ControlValidator.HasValidCheckDigit(row["cd-rib"].ToString()))
							row["cd-rib"] = MercatorController.xFunctions.xIbanFromBban(row["cd-rib"].ToString());
					}
				}

				// The ribReal helper column is removed after use, so the report receives only the
				// original order columns.
				dsForReport.Tables[0].Columns.Remove("ribReal");

				return dsForReport;
			}
		}

		public Dictionary<string, object> ParametersForReport => new Dictionary<string, object>()
											{
												{ ReportParameterNames.forHisto,isHistoric},
												{ ReportParameterNames.titleForm,this.Text}
											};

		public StandardPrintableFormEnum StandardPrintableFormType => StandardPrintableFormEnum.BankPayments2;
	
		public void PrintPrev(PrintPrevEnum PrintMode)
		{
			RennoRio.Reporting.ReportingStatic.RunStandardReportFromForm(this, PrintMode);
		}

		/// <summary>
		/// Keeps one open form per mode: a form whose isHistoric matches is brought to the front
		/// instead of being created again.
		/// </summary>
		public static void ShowStatic(bool forHistoric)
		{
			// est-ce que la Form existe deja?
			foreach (Form b in Application.OpenForms)
			{
				if (b is AccountingBankVirementForm)
				{
					if (((AccountingBankVirementForm)b).isHistoric == forHistoric)
					{
						b.BringToFront();
						return;
					}
				}
			}

			// la form n'existe pas encore, on va donc la créer
			StringBuilder sb = new StringBuilder();

			// Historic mode lists orders whose fmdt lies between two chosen dates; current mode
			// lists orders where fnc_EtatReglementBqe returns 0 and cac is not '9999'. Both return
			// at most 100 rows ordered by rwid.
			if (forHistoric)
				sb.AppendLine("Select top 100 rwid, odty, odno, oddt, odvldf, odvldt, odst, edno, entyedre, fmde, fmdt, clcl, slscfrpaymeansty,  " +
								"didtdid, dety, nryedid, rollhisn, didesai, docao1, docao2, docao3, docao4, cuadbnam, cucacoaddad1, cucacoaddad2, cucacoaddad3evt, " +
								"courcocd, cpcocnam, ccjcoctr, cupacoaddad3ctr,cudcoctr, cuacoctr, cubco, ccpcopos, diadian, cuad, cucoa, cudco,cucty, cua1, cub1,crdepivbancaire  FROM t0042 WHERE t0042.FMDT>=@dt1 AND t0042.FMDT<=@dt2 ORDER BY rwid");
			else
				sb.AppendLine("Select top 100 rwid, odty, odno, oddt, odvldf, odvldt, odst, edno, entyedre, fmde, fmdt, clcl, slscfrpaymeansty,  " +
								"didtdid, dety, nryedid, rollhisn, didesai, docao1, docao2, docao3, docao4, cuadbnam, cucacoaddad1, cucacoaddad2, cucacoaddad3evt, " +
								"courcocd, cpcocnam, ccjcoctr, cupacoaddad3ctr,cudcoctr, cuacoctr, cubco, ccpcopos, diadian, cuad, cucoa, cudco,cucty, cua1, cub1,crdepivbancaire  FROM t0042 WHERE t0042.fnc_EtatReglementBqe(fmcd,0,0,0)=0 AND  cac<>'9999' ORDER BY rwid");

			StringBuilder sbFunction = new StringBuilder();
			sbFunction.AppendLine("SELECT assin from t0041");
			// When ExtraitBanqueNormalise is "1", cuacx is used where it is non-empty, with assin
			// as the fallback.
			if (Globals.ParamsMap["ExtraitBanqueNormalise"] == "1")
				sbFunction.Replace("assin", "isnull(nullif(cuacx,''),assin)");
			sbFunction.AppendLine();
			// Language ApiLangues.I reads the ApiLangues.F rows.
			sbFunction.AppendFormat("where "
				+"(((cknp='ODPARIS' or cknp like 'ODPARIS[-_]%') and (ckvl='1' or ckvl='99')) or (cknp='TGAN-FR-VE-M') or (cknp='GAN_FR_V' or cknp like 'GAN_FR_V$%' or cknp like 'GAN[-_]FR[-_]V%')) and langue='{0}'"
				,(Globals.Langue == ApiLangues.I ? ApiLangues.F : Globals.Langue));

			sb.AppendLine();
			sb.AppendLine("SELECT assin FROM #TabIdf");

			sb.AppendLine();
			sb.AppendFormat("SELECT asstx,assdt,assvl ,1 as nu from t0041 where ({0}) and #TABIDF.assin=t0041.assin", sbFunction);

			List<MercatorApi.MercatorSqlParam> prm = new List<MercatorApi.MercatorSqlParam>();

			if (forHistoric)
			{
				// Offers the last 30 days up to today; cancelling the dialog opens no form.
				var resultDates = Dialogs.AskDates("Ordres de réglement effectués entre les 2 dates", DateTime.Today.AddDays(-30.0), DateTime.Today);
				if (resultDates == null)
					return;

#pragma warning disable CS8602 // Dereference of a possibly null reference.(c'est check juste avant)
				prm.Add(new MercatorApi.MercatorSqlParam("@dt1", resultDates[0]));
				prm.Add(new MercatorApi.MercatorSqlParam("@dt2", resultDates[1]));
#pragma warning restore CS8602 // Dereference of a possibly null reference.
			}

			DataSet DS = Api.Zselect(Globals.RepDataValue, sb.ToString(), prm, true);
			if (DS == null)
				return;

			if (forHistoric)
			{
				// A historic search with no rows shows message 7 and opens no form.
				if (DS.Tables[0].Rows.Count == 0)
				{
					Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
					return;
				}
			}


			Api.TrimEndDataSet(DS);
			DS.Tables[0].Constraints.Clear();

			// Raises the length limit so values written below are not rejected by the schema
			// length.
			DS.Tables[0].Columns["crdepivbancaire"].MaxLength = 254;

			DS.Tables[0].Columns.Add("ribReal", typeof(string));
			foreach (DataRow row in DS.Tables[0].Rows)
			{
				// In sepa mode an account with a valid check digit is turned into an IBAN,
				// otherwise cub1 is used; any other format always uses cub1.
				if (Globals.ParamsMap["PmtKoFormat"]=="sepa" )
				{
					if (ControlValidator.HasValidCheckDigit(row["crdepivbancaire"].ToString()))
					{
						row["crdepivbancaire"] = MercatorController.xFunctions.xIbanFromBban(row["crdepivbancaire"].ToString());
					}
                    else
                    {
						row["crdepivbancaire"] = row["cub1"];
					}
				}
				else
				{
					row["crdepivbancaire"] = row["cub1"];
				}

				// When cucty is true, the value of the composed column is moved into ribReal and
				// cleared in its column; otherwise ribReal is empty.
				if (Convert.ToBoolean(row["cucty"]))
				{
					row["ribReal"] = row["cu"+ UserParam.c.ToString()+ UserParam.b.ToString()+ UserParam.c.ToString()+ UserParam.x.ToString()];
					row["cu" + UserParam.c.ToString() + UserParam.b.ToString() + UserParam.c.ToString() + UserParam.x.ToString()] = "";
				}
                else
				{
					row["ribReal"] = "";
				}
			}

			// Marks all rows Unchanged, so these derived values become the starting state of the
			// new form.
			DS.AcceptChanges();

			AccountingBankVirementForm aboutBox = new AccountingBankVirementForm(forHistoric, DS);

			aboutBox.Show(Globals.ScreenWindow);
		}

		protected override void Dispose(bool disposing)
		{
			// Frees designer components only on an explicit dispose, then defers to the base form.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
