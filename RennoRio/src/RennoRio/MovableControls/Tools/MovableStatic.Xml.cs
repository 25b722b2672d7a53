/*
 * Exports the controls of a movable-control container to an XML file and rebuilds them from such a
 * file. XmlSave writes a row for each control into ctltmp inside a transaction, reads the rows
 * back along with the container's name and size, and then rolls the transaction back. XmlOpen
 * checks that the file has the two-table shape and that it matches the current Form. It then gives
 * every control a fresh name, rewrites the references between rows and adapts the type values to
 * the loaded module. Finally ReadFromCtl rebuilds the controls. Both methods use the shared Form,
 * dbConn, Transaction and flag fields of this partial class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using RennoRio.MovableControls.Interfaces;
using MercatorApi;
namespace RennoRio.MovableControls.Tools
{
	//*******************************************************************************************************************
	internal static partial class MovableStatic
	//*******************************************************************************************************************
	{
		//-----------------------------------------------------------------------------------------------------
		internal static void XmlSave(IContainerForMovableControls container)
		//-----------------------------------------------------------------------------------------------------
		{
			// An empty path ends the export before any database work.
			string s = Dialogs.PutFile("*.xml", "xml files (*.xml*)|*.xml|All files (*.*)|*.*", Globals.RepData, "", Globals.Langue, Globals.MercatorVersion, "");
			if ( s == "")
				return;
			// The transaction lives in the shared Transaction field until the rollback below, and
			// the DELETE and the select both run under it.
			Transaction = dbConn.Connection.BeginTransaction();

			bool ret = true;
			// Clearing ctltmp makes the select below return only rows written by this export. A
			// failed DELETE sets ret to false, which blocks every SaveToCtl call through the &&
			// short-circuit.
			using (SqlCommand cmd1 = new SqlCommand("DELETE FROM ctltmp"
																							, dbConn.Connection, Transaction))
			{
				if ( !Api.SqlExec(cmd1))
					ret = false;
			}

			// Recno is reset and InsertInCtlTmp is raised only while the SaveToCtl calls run. The
			// flag is lowered again right after the loop.
			Recno = 0;
			InsertInCtlTmp = true;
			// Visits direct children and, for child containers, their children one level down.
			// Deeper nesting is not visited.
			foreach ( Control ctl in container.Controls)
			{
				if ( ctl is IMovableControlParam)
				{
					IMovableControlParam mcp = (IMovableControlParam)ctl;
					// Once ret is false, && skips SaveToCtl for all later controls, so the first
					// failure stops further writes.
					ret = ret && mcp.SaveToCtl(Form.Smodule, ctl.Parent.Name);
				}
				if ( ctl is IContainerForMovableControls)
				{
					foreach ( Control ctl1 in ctl.Controls)
					{
						if ( ctl1 is IMovableControlParam)
						{
							IMovableControlParam mcp = (IMovableControlParam)ctl1;
							ret = ret && mcp.SaveToCtl(Form.Smodule, ctl1.Parent.Name);
						}
					}
				}
			}
			InsertInCtlTmp = false;

			DataSet ds = null;
			// The batch returns two result sets: a one-row table with the container's name as
			// name_new plus its width and height, then every ctltmp row. When any earlier step
			// failed it is skipped, ds stays null and no file is written.
			if ( ret)
			{
				string stmp = "";
				stmp += "SELECT	@name AS name_new";
				stmp += "	,	@width AS width	,	@height AS height";
				stmp += "	;	SELECT * FROM ctltmp";
				MercatorSqlParam[] param = new MercatorSqlParam[]
				{
					new MercatorSqlParam("@name",			container.Name)
					,	new MercatorSqlParam("@width",		container.Size.Width)
					,	new MercatorSqlParam("@height",		container.Size.Height)
				};
				using (SqlCommand cmd = new SqlCommand(stmp))
				{
					ds = Api.Zselect(dbConn.Connection
											, cmd, param
											, Transaction);
				}
			}
			// The rollback runs whether the steps succeeded or failed, so the DELETE and the rows
			// read above are never committed. The shared field is then disposed and cleared.
			Api.SafeRollback(Transaction);
			Transaction.Dispose();
			Transaction = null;

			// Anything other than exactly two result tables writes no file.
			if (ds != null && ds.Tables.Count == 2)
			{
				ds.Tables[0].TableName = "ctladdin";
				DataTable ctltmp = ds.Tables[1];
				ctltmp.TableName = "ctltmp";
				// Each column is dropped only when present, so a schema lacking some of them still
				// exports.
				if (ctltmp.Columns.Contains("recno"))
					ctltmp.Columns.Remove("recno");
				if (ctltmp.Columns.Contains("recno_sig"))
					ctltmp.Columns.Remove("recno_sig");
				if (ctltmp.Columns.Contains("recno_sta"))
					ctltmp.Columns.Remove("recno_sta");
				if (ctltmp.Columns.Contains("recno_tra"))
					ctltmp.Columns.Remove("recno_tra");
				if (ctltmp.Columns.Contains("type"))
					ctltmp.Columns.Remove("type");
				if (ctltmp.Columns.Contains("text"))
					ctltmp.Columns.Remove("text");
				if (ctltmp.Columns.Contains("x"))
					ctltmp.Columns.Remove("x");
				if (ctltmp.Columns.Contains("y"))
					ctltmp.Columns.Remove("y");
				if (ctltmp.Columns.Contains("w"))
					ctltmp.Columns.Remove("w");
				if (ctltmp.Columns.Contains("h"))
					ctltmp.Columns.Remove("h");
				if (ctltmp.Columns.Contains("parent"))
					ctltmp.Columns.Remove("parent");
				if (ctltmp.Columns.Contains("params"))
					ctltmp.Columns.Remove("params");
				Api.TrimEndDataTable(ctltmp);
				// Every row's name is overwritten from its name_new column before writing.
				foreach (DataRow r in ctltmp.Rows)
				{
					r["name"] = r["name_new"];
				}
				// The table names ctladdin and ctltmp set above are the ones XmlOpen checks.
				Api.DataSetToXmlFile(ds, s);
			}
		}
		//-----------------------------------------------------------------------------------------------------
		internal static void XmlOpen(IContainerForMovableControls container)
		//-----------------------------------------------------------------------------------------------------
		{
			// An empty path ends the import with no change.
			string s = Dialogs.GetFile("*.xml", "xml files (*.xml*)|*.xml|All files (*.*)|*.*", Globals.RepData, false, Globals.Langue, Globals.MercatorVersion, "");
			if ( s == "")
				return;

			DataSet ds = Api.DataSetFromXmlFile(s);

			// The file must hold exactly the two tables XmlSave writes, with name_new in the first
			// and parentname in the second. Any other shape is rejected with a message in the
			// current language.
			if (ds == null
			||	ds.Tables.Count != 2 || ds.Tables[0].TableName != "ctladdin" || ds.Tables[1].TableName != "ctltmp"
			||	!ds.Tables[0].Columns.Contains("name_new")		||	!ds.Tables[1].Columns.Contains("parentname"))
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue
						, "Ce fichier n'est pas au format attendu"
						, "This file is not in the expected format"
						, "Esta archivo no está en el formato esperado"));
				return;
			}
			DataTable ctltmp = ds.Tables[1];
			// A file without control rows is ignored silently.
			if ( ctltmp.Rows.Count == 0)
				return;
			// The first row's parentname is taken as the container the file was saved from, and
			// its name decides the form type and module checked below.
			string sparentname = ctltmp.Rows[0]["parentname"].ToString();
			string sname = ctltmp.Rows[0]["name"].ToString();
			// The form type derived from the first row's name must equal the current Form's type,
			// otherwise the import stops.
			Type type = FormTypeByModule(sname);

			if ( type != Form.GetType())
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue
								,	"Le list fait vers des objets des ", "The list points to objects of", "La lista que contiene objetos de ")
					+ "\n" + String.Format("{1} obtained when {0} expected", Form.GetType().Name, type.Name));
				return;
			}
			// Dropping the first character gives the module code compared below, e.g. "XABC"
			// becomes "ABC".
			sname = sname.Substring(1, sname.Length - 1);
			// SigForm compares the whole module code, BookingForm and BillingForm only its first
			// character, and TransferForm its first five. On a mismatch the user may still
			// continue, and answering No ends the import.
			if (Form is RennoRio.Forms.Sig.SigForm)
			{
				if (Form.Smodule != sname)
				{
					if (!Dialogs.AnswerYesNo(String.Format( _Divers.Iif_langue(Globals.Langue
								, "Le module {0} est chargé mais vous requérez l'ouverture d'un desigin du module {1}.\n\nContinuer tout de même [y/n] ?"
								, "The module {0} is loaded,\n but you want to open a desigin of module {1}.\n\nContinue [y/n]?"
								, "El módulo {0} está cargado pero se le solicita vabrir un desing del módulo {1}.\n\n¿Continuar de todas maneras [s/n]?"), Form.Smodule, sname)))
					{
						return;
					}
				}
			}
			if (Form is RennoRio.Forms.Booking.BookingForm)
			{
				if (Form.Smodule.Substring(0, 1) != sname.Substring(0, 1))
				{
					if (!Dialogs.AnswerYesNo(String.Format( _Divers.Iif_langue(Globals.Langue
								, "Le module {0} est chargé mais vous requérez l'ouverture d'un desigin du module {1}.\n\nContinuer tout de même [y/n] ?"
								, "The module {0} is loaded,\n but you want to open a desigin of module {1}.\n\nContinue [y/n]?"
								, "El módulo {0} está cargado pero se le solicita vabrir un desing del módulo {1}.\n\n¿Continuar de todas maneras [s/n]?"), Form.Smodule, sname)))
					{
						return;
					}
				}
			}
			if (Form is RennoRio.Forms.Billing.BillingForm)
			{
				if (Form.Smodule.Substring(0, 1) != sname.Substring(0, 1))
				{
					if (!Dialogs.AnswerYesNo(String.Format( _Divers.Iif_langue(Globals.Langue
								, "Le module {0} est chargé mais vous requérez l'ouverture d'un desigin du module {1}.\n\nContinuer tout de même [y/n] ?"
								, "The module {0} is loaded,\n but you want to open a desigin of module {1}.\n\nContinue [y/n]?"
								, "El módulo {0} está cargado pero se le solicita vabrir un desing del módulo {1}.\n\n¿Continuar de todas maneras [s/n]?"), Form.Smodule, sname)))
					{
						return;
					}
				}
			}
			if (Form is RennoRio.Forms.Transfer.TransferForm)
			{
				if (Form.Smodule.Substring(0, 5) != sname.Substring(0, 5))
				{
					if (!Dialogs.AnswerYesNo(String.Format( _Divers.Iif_langue(Globals.Langue
								, "Le module {0} est chargé mais vous requérez l'ouverture d'un desigin du module {1}.\n\nContinuer tout de même [y/n] ?"
								, "The module {0} is loaded,\n but you want to open a desigin of module {1}.\n\nContinue [y/n]?"
								, "El módulo {0} está cargado pero se le solicita vabrir un desing del módulo {1}.\n\n¿Continuar de todas maneras [s/n]?"), Form.Smodule, sname)))
					{
						return;
					}
				}
			}

			// A file saved from a container of the same name needs a second confirmation.
			if (sparentname == container.Name)
			{
				if (!Dialogs.AnswerYesNo( _Divers.Iif_langue(Globals.Langue
								, "À noter que ce fichier a été sauvegardé sur un container\nde même Nom ({0}).\nContinuér l'opération [y/n] ?"
								, "Note that this file was originaly saved on a\ncontainer of the same name ({0}).\nContinue [y/n]?"
								, "Para notar que este archivo ha sido salvado en un contenedor del mismo nombre ({0}).\n¿Continuar la operación [s/n]?")))
				{
					return;
				}
			}
			// recno and recno_sig are removed on save, so they are added back as bool columns and
			// later filled with false where null.
			if (!ctltmp.Columns.Contains("recno"))
				ctltmp.Columns.Add("recno", typeof(bool));
			if (!ctltmp.Columns.Contains("recno_sig"))
				ctltmp.Columns.Add("recno_sig", typeof(bool));

			// DicoMissingFields supplies column names and defaults. A missing column is added with
			// the type of its default, and null cells in it receive that default.
			Dictionary<string, object> dico = DicoMissingFields();
			foreach ( KeyValuePair<string, object> pair in dico)
			{
				if (!ctltmp.Columns.Contains(pair.Key))
					ctltmp.Columns.Add( pair.Key, pair.Value.GetType());
			}

			foreach (DataRow r in ctltmp.Rows)
			{
				if (r["recno"] == System.DBNull.Value)
					r["recno"] = false;
				if (r["recno_sig"] == System.DBNull.Value)
					r["recno_sig"] = false;

				foreach ( KeyValuePair<string, object> pair in dico)
				{
					if ( r[pair.Key] == System.DBNull.Value)
						r[pair.Key] = pair.Value;
				}

				// Each row gets a fresh identifier from Api.Ident, and references to its old name
				// in all rows are updated at once, so rows handled later already see the new
				// names.
				string sname_orig = r["name"].ToString();
				string sname_new = Api.Ident();
				foreach (DataRow r1 in ctltmp.Rows)
				{
					if ( r1["parentname"].ToString() == sname_orig)
						r1["parentname"] = sname_new;
					// For a NUMERICUPDOWN row, a params value ending with its old name keeps its
					// first two characters and takes the new name. For example, "XYctl1" with old
					// "ctl1" and new "N7" becomes "XYN7".
					if ( r["type"].ToString() == "NUMERICUPDOWN")
					{
						if ( r1["params"].ToString().EndsWith(sname_orig))
							r1["params"] = r1["params"].ToString().Substring(0, 2) + sname_new;
					}
					// DATA rows other than the current one have every occurrence of the old name
					// in their text replaced.
					if ( r != r1)
					{
						if ( r1["type"].ToString() == "DATA")
							r1["text"] = r1["text"].ToString().Replace( sname_orig, sname_new);
					}
				}
				r["name"] = sname_new;
				r["name_new"] = sname_new;
				// Rows that sat directly under the saved container are moved under the target
				// container.
				if ( r["parentname"].ToString() == sparentname)
					r["parentname"] = container.Name;
				if (r["type"].ToString() != "")
				{
					if ( Form is RennoRio.Forms.Sig.SigForm)
					{
						// The type's first character becomes the module's first, e.g. "Aabc" under
						// module "Cxyz" becomes "Cabc". A result found in neither
						// ListFieldsNonBool nor ListFieldsBool is cleared.
						r["type"] = Form.Smodule.Substring(0, 1) + r["type"].ToString().Substring(1, r["type"].ToString().Length - 1);
						if (!Api.StringArrayContains(ListFieldsNonBool, r["type"].ToString()))
						{
							if (!Api.StringArrayContains(ListFieldsBool, r["type"].ToString()))
								r["type"] = "";
						}
					}
					else if ( Form is RennoRio.Forms.Booking.BookingForm)
					{
						// The address types swap by module initial: A uses bhot_addr, B uses
						// bsta_addr, and any other initial clears the type. Phone and fax types
						// survive only under A or B.
						if (r["type"].ToString() == "bsta_addr")
						{
							if (Form.Smodule.Substring(0, 1) == "A")
							{
								r["type"] = "bhot_addr";
							}
							else if (Form.Smodule.Substring(0, 1) != "B")
								r["type"] = "";
						}
						else if (r["type"].ToString() == "bhot_addr")
						{
							if (Form.Smodule.Substring(0, 1) == "B")
							{
								r["type"] = "bsta_addr";
							}
							else if (Form.Smodule.Substring(0, 1) != "A")
								r["type"] = "";
						}
						else if (r["type"].ToString() == "bhot_phon" || r["type"].ToString() == "bhot_fax")
						{
							if (Form.Smodule.Substring(0, 1) != "B" && Form.Smodule.Substring(0, 1) != "A")
								r["type"] = "";
						}
						else if (r["type"].ToString() == "bhot_city")
						{
							// These nested checks clear bhot_city unless the module initial is B
							// or T.
							if (Form.Smodule.Substring(0, 1) != "B")
							if (Form.Smodule.Substring(0, 1) != "T")
								r["type"] = "";
						}
					}
					else if ( Form is RennoRio.Forms.Billing.BillingForm)
					{
						// Initial L maps bsta_bill to bhot_bill and clears bsta_corp and bhot_vat.
						// Initial S maps bhot_bill to bsta_bill. Other initials keep the type.
						if (Form.Smodule.Substring(0, 1) == "L")
						{
							if (r["type"].ToString() == "bsta_bill")
								r["type"] = "bhot_bill";
							else if (r["type"].ToString() == "bsta_corp" || r["type"].ToString() == "bhot_vat")
								r["type"] = "";
						}
						else if (Form.Smodule.Substring(0, 1) == "S")
						{
							if (r["type"].ToString() == "bhot_bill")
							{
								r["type"] = "bsta_bill";
							}
						}
					}
				}
			}

			// Docking is switched off so the saved width and height take effect, because a docked
			// control's size follows its parent's layout. The original dock style is restored
			// after ReadFromCtl.
			DockStyle ds1 = container.Dock;
			container.Dock = DockStyle.None;
			container.Size = new Size(Convert.ToInt32(ds.Tables[0].Rows[0]["width"])
														,	Convert.ToInt32(ds.Tables[0].Rows[0]["height"]));
			// Rebuilds the controls from the rewritten rows while the container has the saved
			// size.
			ReadFromCtl(true, ctltmp);
			container.Dock = ds1;
			// Modif is set only after an import has been applied.
			Modif = true;
		}
	}
}
