/*
 * Imports sequence rows from a file chosen through the shared importer into the form's
 * sequenceTable, in two phases. The file's columns are first compared with the table's columns in
 * both directions. Each row is then checked field by field, with messages keyed by row number, and
 * built into a staging table cloned from sequenceTable. Only when no message at all was produced
 * are the staged rows merged into sequenceTable by keybdd, counted as inserts or updates and
 * reported. Otherwise the messages are shown as text and sequenceTable is left as it was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using MercatorHtml;
using MercatorImporter;
using MercatorTunnel;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
	public partial class ParamSequencesForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
	{
		/// <summary>
		/// Returns early, with no message of its own, when the current row fails validation or the
		/// importer yields no result. Every later check appends to a buffer instead of stopping, so
		/// the user sees every problem in one list.
		/// </summary>
		public void FileMenuImport()
		{
			if (!ValidateCurrentRow())
			{
				return;
			}
			ImporterFormats if_format = default(ImporterFormats);
			// if_format is filled through ref and later decides where row numbering starts; a null
			// result means nothing was imported.
			_Divers.ImportTableWithMercatorImporterRet importResult = _Divers.ImportTableWithMercatorImporter(ref if_format);
			if (importResult == null)
			{
				return;
			}
			DataTable importedTable = importResult.ImportedTable;
			Api.TrimEndDataTable(importedTable);
			StringBuilder bufferCols = new StringBuilder();
			// One file column that sequenceTable lacks rejects the whole file, and all such names
			// are listed, one per line.
			foreach (DataColumn importedColumn in importedTable.Columns)
			{
				if (!sequenceTable.Columns.Contains(importedColumn.ColumnName))
				{
					bufferCols.Append("\r\n" + importedColumn.ColumnName);
				}
			}
			if (bufferCols.Length > 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible d'importer ce fichier, il contient les colonnes suivantes, inconnues en base : ", "Unable to import this file, it contains the following column(s) that are unknown in the data source : ", "Impossible d'importer ce fichier, il contient les colonnes suivantes, inconnues en base : ") + bufferCols.ToString());
				return;
			}
			StringBuilder bufferColsNotMatching = new StringBuilder();
			DataColumn columnSource;
			// Reverse check: each sequenceTable column must also be in the file, except the key
			// and storage columns and audit columns named by the prefixes below. The try/finally
			// disposes the enumerator when it is disposable, as a foreach would.
			IEnumerator enumerator1 = sequenceTable.Columns.GetEnumerator();
			try
			{
				while (enumerator1.MoveNext())
				{
					columnSource = (DataColumn)enumerator1.Current;
					string columnNameSource = columnSource.ColumnName.ToUpper();
					// Names are upper-cased only for the exemption test, so a column such as
					// "CreationDate_X" is exempt whatever its casing, while the file lookup uses
					// the name as it stands.
					if (!(columnNameSource == "IDEXPORT" || columnNameSource == "IDNUMERIC" || columnNameSource == "KEYBDD" || columnNameSource == "IDSTORAGE" || columnNameSource.StartsWith("CREATIONDATE") || columnNameSource.StartsWith("CREATIONUSER") || columnNameSource.StartsWith("MODIFICATIONDATE") || columnNameSource.StartsWith("MODIFICATIONUSER") || importedTable.Columns.Contains(columnSource.ColumnName)))
					{
						bufferColsNotMatching.Append("\r\n" + columnSource.ColumnName);
					}
				}
			}
			finally
			{
				IDisposable disposable1 = enumerator1 as IDisposable;
				if (disposable1 != null)
				{
					disposable1.Dispose();
				}
			}
			if (bufferColsNotMatching.Length > 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible d'importer ce fichier, il ne contient pas certaines colonne(s) habituellement exportées par l'application. Colonne(s) non présente(s) dans le fichier : ", "Unable to import this file, it does not contain some column(s) usually exported by the application. Column(s) not in the file : ", "Impossible d'importer ce fichier, il ne contient pas certaines colonne(s) habituellement exportées par l'application. Colonne(s) non présente(s) dans le fichier : ") + bufferColsNotMatching.ToString());
				return;
			}
			StringBuilder buffer = new StringBuilder();
			// Row numbers in messages start at 2 for Excel or CSV and at 1 for other formats,
			// because rowIndex is incremented before each row is checked.
			int rowIndex = 0;
			if (if_format == ImporterFormats._Excel || if_format == ImporterFormats._CSV)
			{
				rowIndex = 1;
			}
			// The clone copies sequenceTable's schema without its rows, and IDExport is dropped so
			// staged rows never carry it into sequenceTable.
			DataTable dtToInsert = sequenceTable.Clone();
			if (dtToInsert.Columns.Contains("IDExport"))
			{
				dtToInsert.Columns.Remove("IDExport");
			}
			IEnumerator enumerator2 = importedTable.Rows.GetEnumerator();
			try
			{
				// A row that fails checks is still built and staged; it is the non-empty buffer at
				// the end that blocks the whole import.
				while (enumerator2.MoveNext())
				{
					DataRow importedRow = (DataRow)enumerator2.Current;
					rowIndex++;
					string letter = importedRow["Letter"].ToString();
					if (letter == "")
					{
						buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "La lettre.", "The letter.", "La lettre.").Replace("\r\n", "Letter").TrimStart(new char[0]));
					}
					// Any of the three conditions gives the same message: more than 5 characters,
					// characters that StripNonAlphanumeric would remove, or HasCaseMismatchedName
					// returning true.
					if (letter.Length > 5 || (Dialogs2.SequenceSelectDialog.StripNonAlphanumeric(letter) != letter || HasCaseMismatchedName(letter)))
					{
						buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "La lettre (1 seul caractère).", "The letter (1 character).", "La lettre (1 seul caractère)."));
					}
					// The file's text goes through Api.UnquoteSql before being placed in the
					// filter on detailTable's text column, and an empty result is reported as a
					// missing label.
					string label = xFunctions.xLookupLocalString(detailTable, string.Format("text = '{0}'", Api.UnquoteSql(importedRow["Label"].ToString())), "");
					if (label == "")
					{
						buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Le libellé.", "The label.", "Le libellé."));
					}
					string keyLbddSequence = "";
					// Each numeric field is read inside an empty catch, so a missing or
					// unconvertible value keeps its default and is then caught by the range check.
					// For example, "abc" leaves active at 0, which matches none of the required
					// values 2, 9 or 1.
					int active = 0;
					try
					{
						active = Convert.ToInt32(importedRow["Active"]);
					}
					catch
					{
					}
					// The required Active value depends on sequenceKind: 2 for A and P, 9 for C,
					// and 1 for every other kind.
					if (sequenceKind == SequencesEnum.A)
					{
						if (active != 2)
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Activation", "Activation.", "Activation."));
						}
					}
					else if (sequenceKind == SequencesEnum.P)
					{
						if (active != 2)
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Activation", "Activation.", "Activation."));
						}
					}
					else if (sequenceKind == SequencesEnum.C)
					{
						if (active != 9)
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Activation", "Activation.", "Activation."));
						}
					}
					else if (active != 1)
					{
						buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Activation", "Activation.", "Activation."));
					}
					int docType = 0;
					try
					{
						docType = Convert.ToInt32(importedRow["DocType"]);
					}
					catch
					{
					}
					int docTypeMax;
					// Upper bound for docType: 4 for C; for other kinds, 6 when OptionsValue
					// contains "7." and 5 otherwise. For example, kind V with "7." accepts 1 to 6,
					// and an unreadable docType stays 0 and fails.
					if (sequenceKind != SequencesEnum.C)
					{
						docTypeMax = (Globals.OptionsValue.Contains("7.") ? 6 : 5);
					}
					else
					{
						docTypeMax = 4;
					}
					if (docType < 1 || docType > docTypeMax)
					{
						buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Type", "Type.", "Type."));
					}
					else
					{
						// Within range, "6." in OptionsValue allows only 3, 4 and 5. A "TRANSFORM"
						// site allows 1, 4 and 5, plus 6 when "7.0" is present. keyLbddSequence is
						// set only when none of these rejects the row, so a rejected row keeps "".
						if (Globals.OptionsValue.Contains("6.") && docType != 3 && docType != 4 && docType != 5)
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Type", "Type.", "Type."));
						}
						else if (Globals.NomSiteValue == "TRANSFORM")
						{
							if (!Globals.OptionsValue.Contains("7.0") && docType != 1 && docType != 4 && docType != 5)
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Type", "Type.", "Type."));
							}
							else if (Globals.OptionsValue.Contains("7.0") && docType != 1 && docType != 4 && docType != 5 && docType != 6)
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Type", "Type.", "Type."));
							}
							else
							{
								keyLbddSequence = xFunctions.xLibTypeDoc(sequenceKind.ToString(), docType, Globals.Langue);
							}
						}
						else
						{
							keyLbddSequence = xFunctions.xLibTypeDoc(sequenceKind.ToString(), docType, Globals.Langue);
						}
					}
					// InMemory must be true for kind P and false for every other kind; an
					// unreadable value counts as false.
					bool inMemory = false;
					try
					{
						inMemory = Convert.ToBoolean(importedRow["InMemory"]);
					}
					catch
					{
					}
					if (sequenceKind == SequencesEnum.P)
					{
						if (!inMemory)
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "InMemory", "InMemory", "InMemory"));
						}
					}
					else if (inMemory)
					{
						buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "InMemory", "InMemory", "InMemory"));
					}
					// keyLbddSequenceH is filled only for kind C with docType 3 and a non-empty
					// header key in the file, and it later becomes the staged row's Label. In
					// every other case Label ends up "".
					string keyLbddSequenceH = "";
					int layout = -1;
					if (sequenceKind == SequencesEnum.C)
					{
						int lastNumberReset = -1;
						try
						{
							lastNumberReset = Convert.ToInt32(importedRow["LastNumberReset"]);
						}
						catch
						{
						}
						// LastNumberReset must be 1 or 2 when docType is at most 2, and 1 to 5
						// when docType is 4; other doc types are not checked.
						if (docType <= 2)
						{
							if (lastNumberReset < 1 || lastNumberReset > 2)
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "LastNumberReset", "LastNumberReset", "LastNumberReset") + _Divers.Iif_langue(Globals.Langue, " doit être égal à 1 ou 2", " must be egal to 1 or 2", " doit être égal à 1 ou 2"));
							}
						}
						else if (docType == 4 && (lastNumberReset < 1 || lastNumberReset > 5))
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "LastNumberReset", "LastNumberReset", "LastNumberReset") + _Divers.Iif_langue(Globals.Langue, " doit être égal à 1 ou 2", " must be egal to 1 or 2", " doit être égal à 1 ou 2"));
						}
						try
						{
							// layout is not reported when out of range; after the row is built,
							// any value outside 1 to 4 is replaced by 1.
							layout = Convert.ToInt32(importedRow["Layout"]);
						}
						catch
						{
						}
						int snh = 0;
						try
						{
							snh = Convert.ToInt32(importedRow["SnhFormula"]);
						}
						catch
						{
						}
						// SnhFormula and DD_RubriqueHeader are checked only for docType 3, and the
						// two Entete fields only for docType 4. For other doc types these columns
						// are reset once the row is built.
						if (docType == 3 && (snh < 0 || snh > 2))
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "SnhFormula", "SnhFormula", "SnhFormula") + _Divers.Iif_langue(Globals.Langue, " doit être égal à 0, 1 ou 2", " must be egal to 0, 1 or 2", " doit être égal à 0, 1 ou 2"));
						}
						int ddh = 0;
						try
						{
							ddh = Convert.ToInt32(importedRow["DD_RubriqueHeader"]);
						}
						catch
						{
						}
						if (docType == 3 && (ddh < 0 || ddh > 5))
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Day", "Day", "Day") + _Divers.Iif_langue(Globals.Langue, " doit être égal de 0 à 5 (0 pour ne pas afficher le jour de la date)", " must be egal from 0 to 5 (0 to hide the day).", " doit être égal de 0 à 5 (0 pour ne pas afficher le jour de la date)"));
						}
						int dneh = 0;
						try
						{
							dneh = Convert.ToInt32(importedRow["DNE_RubriqueEntete"]);
						}
						catch
						{
						}
						if (docType == 4 && (dneh < 0 || dneh > 2))
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "DNE_Header", "DNE_Header", "DNE_Header") + _Divers.Iif_langue(Globals.Langue, " doit être égal à 0, 1 ou 2", " must be egal to 0, 1 or 2", " doit être égal à 0, 1 ou 2"));
						}
						int ddeh = 0;
						try
						{
							ddeh = Convert.ToInt32(importedRow["DD_RubriqueEntete"]);
						}
						catch
						{
						}
						if (docType == 4 && (ddeh < 0 || ddeh > 5))
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Day", "Day", "Day") + _Divers.Iif_langue(Globals.Langue, " doit être égal de 0 à 5 (0 pour ne pas afficher le jour de la date)", " must be egal from 0 to 5 (0 to hide the day).", " doit être égal de 0 à 5 (0 pour ne pas afficher le jour de la date)"));
						}
						if (docType == 3)
						{
							if (importedRow["KeyLbddSequenceH"].ToString() != "")
							{
								// An empty header key in the file is accepted; a non-empty one
								// must be found in SequencesH, otherwise the row is reported.
								keyLbddSequenceH = xFunctions.xLookUpString("item_key", "SequencesH", importedRow["KeyLbddSequenceH"].ToString(), "item_key").TrimEnd(new char[0]);
								if (keyLbddSequenceH == "")
								{
									buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Header non retrouvée", "Header not found.", "Header non retrouvée"));
								}
							}
						}
						if (docType == 3)
						{
							string lienJournalFormatee = importedRow["LienJournalFormatee"].ToString();
							// For docType 3 the journal link is required and must match a text
							// entry in lookupTable.
							if (lienJournalFormatee == "" || xFunctions.xLookupLocalString(lookupTable, string.Format("text = '{0}'", Api.UnquoteSql(lienJournalFormatee)), "") == "")
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Lien du journal", "Note link", "Lien du journal"));
							}
						}
					}
					else
					{
						// Branch for every kind except C. The exit/entry key is trimmed before
						// use, and an empty key skips both lookups in SequencesE.
						string keyLbddSequenceE = importedRow["KeyLbddSequenceE"].ToString().TrimEnd(new char[0]);
						if (sequenceKind == SequencesEnum.V && keyLbddSequenceE != "")
						{
							if (xFunctions.xLookUpString("item_key", "SequencesE", keyLbddSequenceE, "item_key").TrimEnd(new char[0]) == "")
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Exit non retrouvée", "Exit not found.", "Exit non retrouvée"));
							}
						}
						if (sequenceKind == SequencesEnum.A || sequenceKind == SequencesEnum.P)
						{
							if (keyLbddSequenceE != "")
							{
								if (xFunctions.xLookUpString("item_key", "SequencesE", keyLbddSequenceE, "item_key").TrimEnd(new char[0]) == "")
								{
									buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Entrée non retrouvée", "Entrée not found.", "Entrée non retrouvée"));
								}
							}
						}
						int monnaieBdd = 0;
						try
						{
							// The currency value is read from the Layout column. Its upper bound
							// is 6 when OptionsValue contains "4.3" and 5 otherwise.
							monnaieBdd = Convert.ToInt32(importedRow["Layout"]);
						}
						catch
						{
						}
						if (monnaieBdd < 1 || monnaieBdd > (Globals.OptionsValue.Contains("4.3") ? 6 : 5))
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Monnaie", "Currency.", "Monnaie") + _Divers.Iif_langue(Globals.Langue, " valide égal de 1 à 5", " valid equal between 1 and 5", " valide égal de 1 à 5"));
						}
						int nombreDecimales = 0;
						try
						{
							nombreDecimales = Convert.ToInt32(importedRow["ND"]);
						}
						catch
						{
						}
						// Decimals must be 0 to 9 and may be non-zero only when the currency value
						// is 2 or 4. For example, currency 1 with ND 2 is reported.
						if (nombreDecimales < 0 || nombreDecimales > 9 || (nombreDecimales > 0 && monnaieBdd != 2 && monnaieBdd != 4))
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Décimales", "Decimals.", "Décimales") + _Divers.Iif_langue(Globals.Langue, " valide égal de 0 à 9", " valid equal between 0 and 9", " valide égal de 0 à 9"));
						}
						int libelleTaux = 0;
						try
						{
							libelleTaux = Convert.ToInt32(importedRow["TauxLibelle"]);
						}
						catch
						{
						}
						if (libelleTaux < 1 || libelleTaux > 3)
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Libellé", "Label.", "Libellé") + _Divers.Iif_langue(Globals.Langue, " valide égal de 1 à 3", " valid equal between 1 and 3", " valide égal de 1 à 3"));
						}
						// A non-empty StepTiers is reported for any docType other than 1; the
						// row's value is copied as it is.
						if (docType != 1 && importedRow["StepTiers"].ToString().TrimEnd(new char[0]) != "")
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Step tiers est forcé à vide", "StepTiers is forced to empty", "Step tiers est forcé à vide"));
						}
						int printThemeId = 0;
						try
						{
							printThemeId = Convert.ToInt32(importedRow["Theme Edition"]);
						}
						catch
						{
						}
						if (printThemeId < 1 || printThemeId > 5)
						{
							buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Thème édition", "Print theme", "Thème édition") + _Divers.Iif_langue(Globals.Langue, " valide entre 1 et 5", " valid between 1 and 5", " valide entre 1 et 5"));
						}
						// numberFormId defaults to -1, so a missing value fails both rules below.
						// Kinds other than P need a matching idnumberform in parentTable, while P
						// requires exactly 0.
						int numberFormId = -1;
						try
						{
							numberFormId = Convert.ToInt32(importedRow["IdNumberForm"]);
						}
						catch
						{
						}
						if (sequenceKind != SequencesEnum.P)
						{
							if (parentTable.Select("idnumberform=" + numberFormId.ToString()).Length == 0)
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Numérotation non retrouvée", "Number form not found.", "Numérotation non retrouvée"));
							}
						}
						else
						{
							if (numberFormId != 0)
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Numérotation non retrouvée", "Number form not found.", "Numérotation non retrouvée"));
							}
							double ajustSolde = 0.0;
							try
							{
								ajustSolde = Convert.ToDouble(importedRow["AdjustHead"]);
							}
							catch
							{
							}
							// Only for P: AdjustHead is compared after rounding to 5 decimals, so
							// 0.000001 rounds to 0 and passes, while 0.00001 is reported.
							if (Math.Round(ajustSolde, 5) != 0.0)
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Ajust head est forcé à 0", "Ajust head is forced to 0", "Ajust head est forcé à 0"));
							}
							bool resultAsa = false;
							try
							{
								resultAsa = Convert.ToBoolean(importedRow["ResultAsAccountingSequence"]);
							}
							catch
							{
							}
							if (resultAsa)
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Solde compte de résultat est forcé à false", "Result seed is forced to false", "Solde compte de résultat est forcé à false"));
							}
							bool resultAn = false;
							try
							{
								resultAn = Convert.ToBoolean(importedRow["ResultAsAnyFisSequence"]);
							}
							catch
							{
							}
							if (resultAn)
							{
								buffer.AppendLine(rowIndex.ToString() + " : " + _Divers.Iif_langue(Globals.Langue, "Solde compte de résultat est forcé à false (2)", "Result seed is forced to false", "Solde compte de résultat est forcé à false (2)"));
							}
						}
					}
					// DataRowResetContent runs before copying, so file columns copy over a reset
					// row. A failed assignment, such as a type mismatch, adds a message naming the
					// row and column rather than stopping the loop.
					DataRow dataRow = dtToInsert.NewRow();
					Api.DataRowResetContent(dataRow);
					foreach (DataColumn importedColumn2 in importedTable.Columns)
					{
						if (sequenceTable.Columns.Contains(importedColumn2.ColumnName))
						{
							try
							{
								dataRow[importedColumn2.ColumnName] = importedRow[importedColumn2.ColumnName];
							}
							catch (Exception exception)
							{
								StringBuilder stringBuilder = buffer;
								string str = rowIndex + " : " + importedColumn2.ColumnName + ". " + exception.Message;
								stringBuilder.AppendLine(str);
							}
						}
					}
					// Letter keeps the validated letter from the file; Label receives the header
					// key looked up above instead of the file's text.
					dataRow["Letter"] = letter;
					dataRow["KeyLbddSequence"] = keyLbddSequence;
					dataRow["Label"] = keyLbddSequenceH;
					// For C, values are forced after the copy. Active is set to 9, fields that
					// belong to other doc types are cleared, and GoToSerieVisible is turned off
					// unless "7.0" is present and docType is at most 2.
					if (sequenceKind == SequencesEnum.C)
					{
						dataRow["Active"] = 9;
						if (docType <= 2)
						{
							dataRow["FR_NoMargin"] = false;
						}
						if (docType != 3)
						{
							dataRow["KeyLbddSequenceH"] = "";
							dataRow["IdentificationSeriesH"] = "";
							dataRow["Label"] = "";
							dataRow["LienJournalFormatee"] = "";
							dataRow["SnhSetCs"] = false;
							dataRow["SnhFormula"] = 0;
							dataRow["DD_RubriqueHeader"] = 0;
						}
						if (docType != 4)
						{
							dataRow["DNE_RubriqueEntete"] = 0;
							dataRow["DD_RubriqueEntete"] = 0;
						}
						if (!Globals.OptionsValue.Contains("7.0") || docType > 2)
						{
							dataRow["GoToSerieVisible"] = false;
						}
						if (layout < 1 || layout > 4)
						{
							dataRow["Layout"] = 1;
						}
					}
					try
					{
						// Add enforces the schema cloned from sequenceTable, so a failure here is
						// reported with the exception message alone, without a row number.
						dtToInsert.Rows.Add(dataRow);
					}
					catch (Exception exception2)
					{
						buffer.AppendLine(exception2.Message);
					}
				}
			}
			finally
			{
				IDisposable disposable2 = enumerator2 as IDisposable;
				if (disposable2 != null)
				{
					disposable2.Dispose();
				}
			}
			// Any message at all means no row reaches sequenceTable; the whole list is opened as
			// text instead.
			if (buffer.Length > 0)
			{
				_Divers.OpenTextAsFile(buffer);
			}
			else
			{
				int countNew = 0;
				int countModif = 0;

				// Staged values are trimmed before keybdd is read for matching.
				Api.TrimDataTable(dtToInsert);

				foreach (DataRow row in dtToInsert.Rows)
				{
					// Matching is by keybdd alone, so a file row whose key is absent is inserted
					// and any other row overwrites the existing one. A row with keybdd empty is
					// inserted as new.
					DataRow[] update = row["keybdd"].ToString() == "" ? new DataRow[0] : sequenceTable.Select(string.Format("keybdd = {0}", row["keybdd"]));
					if (update.Length == 0)
					{
						sequenceTable.ImportRow(row);
						countNew++;
					}
					else
					{
						// When the existing row has nondupliquer set, its KeyLbddSequenceH,
						// LastNumberReset and LastNumber are copied into the staged row first. The
						// merge therefore leaves those three values as they were.
						bool xDuplicated = Convert.ToBoolean(update[0]["nondupliquer"]);
						if (xDuplicated)
						{
							row["KeyLbddSequenceH"] = update[0]["KeyLbddSequenceH"];
							row["LastNumberReset"] = update[0]["LastNumberReset"];
							row["LastNumber"] = update[0]["LastNumber"];
						}
						Api.DataRowMerge(update[0], row);
						countModif++;
					}
				}
				// The close button is enabled and the tab controls rebound only when at least one
				// row was inserted or modified and the button was still disabled.
				if (countModif + countNew > 0 && !closeButton.Enabled)
				{
					closeButton.Enabled = true;
					BindTabControls();
				}
				// The third placeholder is filled with an empty string, so the message ends after
				// the two counts.
				Api.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "{0} lignes ont été insérée(s) en base\r\n{1} lignes ont été modifiée(s)\r\n{2}", "{0} rows have been inserted in db.\r\n{1} rows have been modified in db\r\n{2}", "{0} lignes ont été insérée(s) en base\r\n{1} lignes ont été modifiée(s)\r\n{2}"), countNew, countModif, ""));
			}
		}
	}
}
