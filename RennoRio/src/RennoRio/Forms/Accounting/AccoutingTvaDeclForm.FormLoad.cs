/*
 * Sets up the declaration form on load. currentAction selects one of three modes, and much of the
 * setup branches on it: the regime mode binds comboBoxRegime, the period mode binds
 * comboBoxPeriod, and the status mode binds comboBoxStatus. Table 0 of dataSet fills the upper
 * tree, grouped by rate, and table 1 fills the lower tree. Table 2 may hold a saved declarant
 * line, and table 3 decides whether export is enabled. Both trees get a DeclarationRowNode column,
 * placeholder children and LoadChildNodes for expansion, then RecalculateByType runs once before
 * declarant fields, period inputs and buttons are set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Delegates;
using RennoRio.Sig;

namespace RennoRio.Forms.Accounting
{
	/// <summary>
	/// Description résumée de TvaDeclForm.
	/// </summary>
	public partial class AccoutingTvaDeclForm : BaseForm, IPreviousFiduString
	{
		private void OnFormLoad(object sender, EventArgs e)
		{
			#region Calcule le montant de base

			// Only in the status mode, baseAmount becomes the amount of the first table 0 row
			// matching the pooled filter, minus the aggregate that Compute returns over table 1.
			// For example, 1000 minus 250 gives 750. If no row matches, baseAmount keeps whatever
			// value it already had.
			if (currentAction == StringPool.GetString(424947))
			{
				DataRow[] Generation = dataSet.Tables[0].Select(StringPool.GetString(1301256));
				if(Generation.Length>0)
				{
					baseAmount = Convert.ToDouble(Generation[0][StringPool.GetString(60299)]) - Api.ConvertToDouble(dataSet.Tables[1].Compute(StringPool.GetString(114055),""));
				}
			}

			#endregion

			#region Ajoute la colonne des noeuds à la table des résultats

			// Adds a column typed DeclarationRowNode to table 0. Columns.Add throws if the name
			// already exists, so this handler must run only once per data set.
			DataColumn mFieldType = dataSet.Tables[0].Columns.Add(StringPool.GetString(991496), typeof (DeclarationRowNode));

			#endregion

			#region Remplit le premier arbre

			// BeginUpdate here and EndUpdate after the context menu is attached suspend redrawing
			// while every node is added.
			declarationTree2.BeginUpdate();
			// Iif_langue picks one of the three pooled texts according to Globals.Langue, and the
			// same pattern labels every header, menu item and button below.
			columnHeaderName.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972175), StringPool.GetString(972180), StringPool.GetString(972185));
			columnHeaderCode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(353372), StringPool.GetString(353387), StringPool.GetString(353387));
			baseAmountColumn.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1301273), StringPool.GetString(1301290), StringPool.GetString(1301307));
			columnHeaderTotal.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(913304), StringPool.GetString(1301322), StringPool.GetString(1301341));
			declarationTree2.AllowDrop = false;
			// Column sorting is turned off so child rows stay under their rate group node in the
			// order of table 0.
			foreach (DevComponents.AdvTree.ColumnHeader col in declarationTree2.Columns) col.SortingEnabled = false;

			// Grouping depends on table 0 arriving ordered by rate. A new group node opens
			// whenever a row's rate text differs from the previous row's. Equal rates that are not
			// adjacent would therefore produce two separate groups.
			string vLastTva = null;
			// i numbers the group nodes and drives their labels at the next branch. It starts at 2
			// in the regime mode and at 1 otherwise.
			var i = currentAction == StringPool.GetString(249857) ? 2 : 1;
			Node mNodeTaux = null;
			foreach (DataRow mRow in dataSet.Tables[0].Rows)
			{
				// The rate text comes from the column suffixed with the current language when
				// table 0 has one, and from the unsuffixed fallback column otherwise.
				var sTVA = dataSet.Tables[0].Columns.Contains(StringPool.GetString(1301356) + Globals.Langue)
					? mRow[StringPool.GetString(1301356) + Globals.Langue].ToString()
					: mRow[StringPool.GetString(1204402)].ToString();
				if (sTVA != vLastTva)
				{
					mNodeTaux = new Node();
					_Divers.AddCellsToNode(mNodeTaux, 5);
					// For i from 1 to 3 the label repeats a pooled string i times. For 4 to 7 it
					// uses a fixed pooled label, and beyond 7 it is empty. In the regime mode the
					// first group gets two repeats, the second three, and the third the label for
					// 4.
					mNodeTaux.Cells[0].Text = i>7 ? "" : i == 7 ? StringPool.GetString(1301375) 
						: i == 6 ? StringPool.GetString(1301370) 
							: i == 5 ? StringPool.GetString(113909) 
								: i == 4 ? StringPool.GetString(1301365) 
									: Api.Replicate(StringPool.GetString(281208), i);
					mNodeTaux.Cells[1].Text = sTVA;
					mNodeTaux.Cells[4].Text = "";
					// Group headers get their own highlighted gradient style and a bold font,
					// which separates them from the data rows beneath.
					mNodeTaux.Style = new ElementStyle();
					mNodeTaux.Style.BackColor = colorHighlight;
					mNodeTaux.Style.BackColor2 = colorHighlightLight;
					mNodeTaux.Style.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
					i++;
					vLastTva = sTVA;
					declarationTree2.Nodes.Add(mNodeTaux);
				}

				// Each data row becomes a DeclarationRowNode built from its DataRow. Its Label is
				// formatted from the language, a ParamsMap entry, ownerId and a field of the row.
				DeclarationRowNode nChild = new DeclarationRowNode(mRow)
				{
					Label =
						string.Format(StringPool.GetString(1301382), Globals.Langue,
							Globals.ParamsMap[StringPool.GetString(27538)], ownerId, mRow[StringPool.GetString(4610)])
				};
				_Divers.AddCellsToNode(nChild, 4);
				nChild.Cells[0].Text = mRow[StringPool.GetString(74378)].ToString();
				nChild.Cells[1].Text = dataSet.Tables[0].Columns.Contains(StringPool.GetString(1301868) + Globals.Langue)
					? mRow[StringPool.GetString(1301868) + Globals.Langue].ToString()
					: mRow[StringPool.GetString(1301877)].ToString();
				// The row amount is formatted with amountFormat and right-aligned in the
				// base-amount column.
				nChild.Cells[2].Text = Api.Transform(Convert.ToDouble(mRow[StringPool.GetString(60299)]), amountFormat);
				nChild.Cells[2].StyleNormal = new ElementStyle();
				nChild.Cells[2].StyleNormal.TextAlignment = eStyleTextAlignment.Far;
				var vCode = mRow[StringPool.GetString(74378)].ToString(); 
				// An editable amount cell is hosted unless the mode and code exclude it. The
				// regime mode excludes two codes and the status mode excludes one. The period mode
				// excludes one code when declarationDate falls before 2015 and a different code
				// from 2015 onward.
				if ((currentAction != StringPool.GetString(249857) || 
					(vCode != StringPool.GetString(1127527) && vCode != StringPool.GetString(1301888))) && 
					(currentAction != StringPool.GetString(361300) || 
					(declarationDate.Year >= 2015 || 
					(vCode != StringPool.GetString(1301893)))) && 
					(currentAction != StringPool.GetString(361300) || 
					(declarationDate.Year < 2015 || 
					(vCode != StringPool.GetString(1301898)))) && 
					(currentAction != StringPool.GetString(424947) || 
					(vCode != StringPool.GetString(1167323))))
				{
					// The editor is bound to the same DataRow and receives RecalculateByType as
					// its callback. Its value is hidden when the pooled column of that row holds
					// DBNull.
					AmountEditorCell mFormulaComputeCell =
						new AmountEditorCell(mRow, amountFormat, new GenericDelegateVoidNoParam(RecalculateByType))
						{
							HideValue = mRow[StringPool.GetString(1301905)] == DBNull.Value
						};
					nChild.Cells[3].HostedControl = mFormulaComputeCell;
				}
				else
				{
					// Rows without an editor still get a right-aligned style on their total cell.
					nChild.Cells[3].StyleNormal = new ElementStyle();
					nChild.Cells[3].StyleNormal.TextAlignment = eStyleTextAlignment.Far;
				}

				// The amount is rounded to Globals.DEC_DEV_C decimals before the sign test, so
				// -0.004 rounded to two decimals becomes zero and is not flagged. A negative
				// amount is shown in bold red for any code in the regime mode, and otherwise only
				// for codes starting with one of two pooled prefixes.
				if (Math.Round(Convert.ToDouble(mRow[StringPool.GetString(60299)]), Globals.DEC_DEV_C) < 0)
					if (currentAction == StringPool.GetString(249857) ||
						(vCode.StartsWith(StringPool.GetString(1301922)) ||
						vCode.StartsWith(StringPool.GetString(1301927))))
					{
						nChild.Cells[2].StyleNormal.TextColor = Color.Red;
						nChild.Cells[2].StyleNormal.Font = new Font(StringPool.GetString(21598), 8.25f, FontStyle.Bold,
						GraphicsUnit.Point, ((byte) (0)));
					}

				nChild.Cells[4].Text = "";
				// Each row is added under the current group node. The empty child node makes the
				// expander appear, so LoadChildNodes can fill the real children on first
				// expansion.
				var idx = mNodeTaux.Nodes.Add(nChild);
				var idx2 = nChild.Nodes.Add(new Node());
				mNodeTaux.Expand();
			}

			// The upper tree's menu offers copy and export actions in basic and detailed form,
			// followed by expand-all and collapse-all.
			MenuItem menuViseurModuleGen = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(722107), StringPool.GetString(722126), StringPool.GetString(722159)),
				CopyBasicToClipboard);
			MenuItem menuPropLigne = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1301932), StringPool.GetString(1301981), StringPool.GetString(1302042)),
				CopyDetailedToClipboard);
			MenuItem menuViseurCompte = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(722186), StringPool.GetString(722209), StringPool.GetString(722246)),
				ExportBasic);
			MenuItem menuViseurCode = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1302099), StringPool.GetString(1302152), StringPool.GetString(1302217)),
				ExportDetailed);
			MenuItem menuSel = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714014), StringPool.GetString(714035), StringPool.GetString(714070)), ExpandAllNodes);
			MenuItem menuUnsel = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714095), StringPool.GetString(714120), StringPool.GetString(714155)), CollapseAllNodes);
			declarationTree2.ContextMenu = new ContextMenu(new[]
			{menuViseurModuleGen, menuViseurCompte, new MenuItem(StringPool.GetString(100433)), menuPropLigne, menuViseurCode, new MenuItem(StringPool.GetString(100433)), menuSel, menuUnsel});
			// BeforeExpand is attached only after all nodes exist, so building the tree does not
			// trigger child loading. Both trees share this handler.
			declarationTree2.BeforeExpand += LoadChildNodes;
			declarationTree2.EndUpdate();

			#endregion

			#region Remplit le second arbre

			// Table 1 receives the same DeclarationRowNode column name; the earlier caution about
			// running this handler only once applies here too.
			mFieldType = dataSet.Tables[1].Columns.Add(StringPool.GetString(991496), typeof (DeclarationRowNode));

			declarationTree.BeginUpdate();
			columnHeaderCount.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(318576), StringPool.GetString(318591), StringPool.GetString(318608));
			columnHeaderPercent.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(353372), StringPool.GetString(670392), StringPool.GetString(353387));
			amountColumn.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(884842), StringPool.GetString(884855), StringPool.GetString(237001));
			columnHeaderDate.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(670383), StringPool.GetString(670383), StringPool.GetString(670383));
			// The field list of the GEN module's signature decides which lookup expression is used
			// for the description text below.
			var vTablesGen = _SigsStatic.SigByModule(_SigEnum.GEN);

			#region Remplit Posting

			foreach (DataRow vTableRow in dataSet.Tables[1].Rows)
			{
				DeclarationRowNode nChild = new DeclarationRowNode(vTableRow);
				_Divers.AddCellsToNode(nChild, 5);
				nChild.Cells[0].Text = vTableRow[StringPool.GetString(27826)].ToString();
				// If the GEN signature has the language-suffixed field, the description lookup
				// uses an expression built around Globals.Langue. Otherwise it uses a fixed pooled
				// expression.
				if (vTablesGen.FieldList.ContainsKey(StringPool.GetString(32667) + Globals.Langue))
				{
					nChild.Cells[1].Text = xFunctions.xLookUpString(StringPool.GetString(104453), StringPool.GetString(104460), vTableRow[StringPool.GetString(27826)].ToString(), 
						StringPool.GetString(1302278) + Globals.Langue + StringPool.GetString(1302309) + Globals.Langue + StringPool.GetString(1302338));
				}
				else
					nChild.Cells[1].Text = xFunctions.xLookUpString(StringPool.GetString(104453), StringPool.GetString(104460), vTableRow[StringPool.GetString(27826)].ToString(), StringPool.GetString(356555));
				// Posting amounts use Globals.PictCptaDC as their format, unlike the upper tree,
				// which uses amountFormat.
				nChild.Cells[2].Text = Api.Transform(Convert.ToDouble(vTableRow[StringPool.GetString(60299)]), Globals.PictCptaDC);
				nChild.Cells[2].StyleNormal = new ElementStyle();
				nChild.Cells[2].StyleNormal.TextAlignment = eStyleTextAlignment.Far;
				nChild.Cells[3].Text = "";
				nChild.Cells[4].Text = "";
				nChild.Label = string.Format(StringPool.GetString(1302369),  Globals.Langue, Globals.ParamsMap[StringPool.GetString(27538)], ownerId, vTableRow[StringPool.GetString(27826)]);
				// Posting nodes sit at the top level with no grouping. Each gets a placeholder
				// child so it can be expanded through LoadChildNodes.
				var idx2 = nChild.Nodes.Add(new Node());
				var idx = declarationTree.Nodes.Add(nChild);
			}

			MenuItem menuViseurModuleGenP = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(722107), StringPool.GetString(722126), StringPool.GetString(722159)),
				CopyBasicTableToClipboard);
			MenuItem menuPropLigneP = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1301932), StringPool.GetString(1301981), StringPool.GetString(1302042)),
				CopyFullTableToClipboard);
			MenuItem menuViseurCompteP = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(722186), StringPool.GetString(722209), StringPool.GetString(722246)),
				ExportBasicTableToFile);
			MenuItem menuViseurCodeP = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1302099), StringPool.GetString(1302152), StringPool.GetString(1302217)),
				ExportFullTableToFile);
			MenuItem menuSelP = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714014), StringPool.GetString(714035), StringPool.GetString(714070)),
				ExpandTreeNodes);
			MenuItem menuUnselP = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714095), StringPool.GetString(714120), StringPool.GetString(714155)),
				CollapseTreeNodes);
			declarationTree.ContextMenu = new ContextMenu(new[]
			{menuViseurModuleGenP, menuViseurCompteP, new MenuItem(StringPool.GetString(100433)), menuPropLigneP, menuViseurCodeP, new MenuItem(StringPool.GetString(100433)), menuSelP, menuUnselP});
			declarationTree.BeforeExpand += LoadChildNodes;
			declarationTree.EndUpdate();

			#endregion

			// RecalculateByType runs once both trees and their editor cells exist, so the totals
			// shown on load match the loaded amounts. Afterwards it runs again through each
			// editor's callback.
			RecalculateByType();
			#endregion

			#region Prépare les entrées de dates

			// All three date inputs start at Globals.MomentFixedValue when it is set (not
			// DateTime.MinValue), and at today's date otherwise.
			dateTimeStart.Value = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue.Date : DateTime.Today;
			dateTimeEnd.Value = dateTimeStart.Value;
			dateTimeDeclaration.Value = dateTimeStart.Value;

			#endregion

			#region Prépare les entrées de combos

			// The periodicity items depend on the mode. The period mode gets three items. The
			// status mode gets a single item. In the regime mode, two items are ordered so that
			// the one matching the ParamsMap entry comes first, and the first item becomes the
			// default selection.
			var vPeriodicites = new List<TorlevikComboItem>();
			if (currentAction == StringPool.GetString(361300))
			{
				vPeriodicites.Add(new TorlevikComboItem(StringPool.GetString(10194), StringPool.GetString(10194)));
				vPeriodicites.Add(new TorlevikComboItem(StringPool.GetString(30349), StringPool.GetString(30349)));
				vPeriodicites.Add(new TorlevikComboItem(StringPool.GetString(10200), StringPool.GetString(10200)));
			}
			else if (currentAction != StringPool.GetString(249857))
				vPeriodicites.Add(new TorlevikComboItem(StringPool.GetString(10194), StringPool.GetString(10194)));
			else if (Globals.ParamsMap[StringPool.GetString(27538)] == StringPool.GetString(10197))
			{
				vPeriodicites.Add(new TorlevikComboItem(StringPool.GetString(10197), StringPool.GetString(10197)));
				vPeriodicites.Add(new TorlevikComboItem(StringPool.GetString(10194), StringPool.GetString(10194)));
			}
			else
			{
				vPeriodicites.Add(new TorlevikComboItem(StringPool.GetString(10194), StringPool.GetString(10194)));
				vPeriodicites.Add(new TorlevikComboItem(StringPool.GetString(10197), StringPool.GetString(10197)));
			}

			// Only the regime and period modes bind the periodicity list. The status mode instead
			// builds its status and country lists from comma-separated pooled strings.
			if (currentAction == StringPool.GetString(249857))
			{
				comboBoxRegime.DisplayMember = StringPool.GetString(9685);
				comboBoxRegime.ValueMember = StringPool.GetString(9708);
				comboBoxRegime.DataSource = vPeriodicites;
				comboBoxRegime.SelectedValue = vPeriodicites[0].Id;
			}
			else if (currentAction == StringPool.GetString(361300))
			{
				comboBoxPeriod.DisplayMember = StringPool.GetString(9685);
				comboBoxPeriod.ValueMember = StringPool.GetString(9708);
				comboBoxPeriod.DataSource = vPeriodicites;
				comboBoxPeriod.SelectedValue = vPeriodicites[0].Id;
			}
			else if (currentAction == StringPool.GetString(424947))
			{
				var t = new List<TorlevikComboItem>();
				foreach (var vItem in StringPool.GetString(1302863).Split(','))
				{
					t.Add(new TorlevikComboItem(vItem, vItem));
				}

				comboBoxStatus.DisplayMember = StringPool.GetString(9685);
				comboBoxStatus.ValueMember = StringPool.GetString(9708);
				comboBoxStatus.DataSource = t;
				var y = new List<TorlevikComboItem>();
				// Country items get 1-based short values, for example three entries give 1, 2 and
				// 3. SelectedValue matches with Equals on boxed values, which is why the country
				// is always assigned as a short below.
				short vIndex = 1;
				foreach (var vItem in StringPool.GetString(1302912).Split(','))
				{
					y.Add(new TorlevikComboItem(vItem, vIndex));
					vIndex++;
				}

				comboBoxCountry.DisplayMember = StringPool.GetString(9685);
				comboBoxCountry.ValueMember = StringPool.GetString(10197);
				comboBoxCountry.DataSource = y;
			}

			#endregion

			#region Restaure les données du déclarant

			// Declarant data comes preferably from the first row of table 2, where Api.StrExtract
			// pulls each value between pooled delimiters. Only when table 2 is empty is a data
			// file under Globals.RepDataValue read, and only if it exists.
			if (currentAction == StringPool.GetString(249857))
			{
				if (dataSet.Tables[2].Rows.Count > 0)
				{
					var vLineCpta = dataSet.Tables[2].Rows[0][StringPool.GetString(1450)].ToString();
					emailTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303031), StringPool.GetString(1303062));
				}
				else if (File.Exists(Globals.RepDataValue + StringPool.GetString(1303095)))
				{
					emailTextBox.Text = Api.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1303095), StringPool.GetString(1303126));
				}
			}
			else if (currentAction == StringPool.GetString(361300))
			{
				if (dataSet.Tables[2].Rows.Count > 0)
				{
					var vLineCpta = dataSet.Tables[2].Rows[0][StringPool.GetString(1450)].ToString();
					codeTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303153), StringPool.GetString(1303188));
					checkBoxOptionB.Checked = Api.StrExtract(vLineCpta, StringPool.GetString(1303225), StringPool.GetString(1303256)) == StringPool.GetString(81429);
				}
				else if (File.Exists(Globals.RepDataValue + StringPool.GetString(1303289)))
				{
					codeTextBox.Text = Api.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1303289), StringPool.GetString(1303320));
				}
			}
			else if (currentAction == StringPool.GetString(424947))
			{
				if (dataSet.Tables[2].Rows.Count > 0)
				{
					var vLineCpta = dataSet.Tables[2].Rows[0][StringPool.GetString(1450)].ToString();
					lastNameTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303351), StringPool.GetString(1303394));
					firstNameTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303439), StringPool.GetString(1303476));
					// short.Parse throws if the extracted country text is empty or not a number,
					// so a saved line in the status mode must contain a valid country value.
					comboBoxCountry.SelectedValue = short.Parse(Api.StrExtract(vLineCpta, StringPool.GetString(1303515), StringPool.GetString(1303558)));
					var s = Api.StrExtract(vLineCpta, StringPool.GetString(1303603), StringPool.GetString(1303640)).Trim();
					// The employee count is only assigned when the extracted text is not blank
					// after trimming, so a missing value leaves the input unchanged.
					if (s != "")
					{
						employeeCountInput.Value = int.Parse(s);
					}

					companyTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303679), StringPool.GetString(1303716));
					cityTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303755), StringPool.GetString(1303792));
					faxTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303831), StringPool.GetString(1303860));
					phoneTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303891), StringPool.GetString(1303920));
					textBoxAddress.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1303951), StringPool.GetString(1303982));
					comboBoxStatus.SelectedValue = Api.StrExtract(vLineCpta, StringPool.GetString(1304015), StringPool.GetString(1304050));
					addressLineTextBox.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1304087), StringPool.GetString(1304128));
					textBoxStreet.Text = Api.StrExtract(vLineCpta, StringPool.GetString(1304171), StringPool.GetString(1304214));
				}
				else if (File.Exists(Globals.RepDataValue + StringPool.GetString(1304259)) && Globals.TunnelInstance != null)
				{
					lastNameTextBox.Text = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304290));
					firstNameTextBox.Text = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304329));
					comboBoxCountry.SelectedValue = Globals.TunnelInstance.MemFileReadInt16(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304362));
					employeeCountInput.Value = Globals.TunnelInstance.MemFileReadInt32(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304401));
					companyTextBox.Text = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304434));
					cityTextBox.Text = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304467));
					faxTextBox.Text = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304500));
					phoneTextBox.Text = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304525));
					textBoxAddress.Text = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304550));
					comboBoxStatus.SelectedValue = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304577));
					addressLineTextBox.Text = Globals.TunnelInstance.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1304259), StringPool.GetString(1304608));
				}

				// When no restored value matched an item, status falls back to a pooled default
				// and country to the short value 1.
				if (comboBoxStatus.SelectedValue == null) comboBoxStatus.SelectedValue = StringPool.GetString(1304645);
				if (comboBoxCountry.SelectedValue == null) comboBoxCountry.SelectedValue = (Int16) 1;
			}

			#endregion

			#region Périodes et boutons

			// The start date comes from the period row for periodFrom and the end date from the
			// row for periodEnd. Both Select calls must return at least one row, because [0] is
			// read without checking.
			var vRows = Globals.CptaPeriodesTable.Select(string.Format(StringPool.GetString(74262), periodFrom));
			var vMonthD = Convert.ToDateTime(vRows[0][StringPool.GetString(70221)]).Month;
			var vYearD = Convert.ToDateTime(vRows[0][StringPool.GetString(70221)]).Year;
			vRows = Globals.CptaPeriodesTable.Select(string.Format(StringPool.GetString(74262), periodEnd));
			var vMonthF = Convert.ToDateTime(vRows[0][StringPool.GetString(70247)]).Month;
			var vYearF = Convert.ToDateTime(vRows[0][StringPool.GetString(70247)]).Year;
			BindableIntegerInput pMes = null;
			BindableIntegerInput pAno = null;
			BindableIntegerInput pTrimestre = null;
			BindableIntegerInput pAnoTrimestre = null;
			// Each mode maps its own four integer inputs to the month, year, quarter and
			// quarter-year roles used below.
			if (currentAction == StringPool.GetString(249857))
			{
				pMes = creditInputA;
				pAno = creditInputB;
				pTrimestre = deductibleInputB;
				pAnoTrimestre = deductibleInputA;
			} else if (currentAction == StringPool.GetString(361300))
			{
				pMes = periodNumber;
				pAno = spinPeriodD;
				pTrimestre = netInputA;
				pAnoTrimestre = firstAmount;
			} else if (currentAction == StringPool.GetString(424947))
			{
				pMes = lastInputA;
				pAno = lastInputB;
				pTrimestre = otherInputA;
				pAnoTrimestre = otherInputB;
			}

			// A period within a single month fills the month and year and disables the quarter
			// inputs.
			if (vYearD == vYearF && vMonthD == vMonthF)
			{
				pMes.Value = vMonthD;
				pAno.Value = vYearD;
				pTrimestre.Enabled = false;
				pAnoTrimestre.Enabled = false;
			}
			else if (vYearD == vYearF && vMonthD+2 == vMonthF && (vMonthD == 1|| vMonthD == 4 || vMonthD == 7 || vMonthD == 10))
			{
				pTrimestre.Value = (int)decimal.Truncate((vMonthD - 1) / 3)+1;
				pAnoTrimestre.Value = vYearD;
				pMes.Enabled = false;
				pAno.Enabled = false;
			}
			else
			{
				// Any other span only pre-fills both year inputs and leaves all four enabled.
				pAno.Value = vYearD;
				pAnoTrimestre.Value = vYearD;
			}

			buttonSave.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1281640), StringPool.GetString(1281651), StringPool.GetString(1281670));
			buttonClose.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1204535), StringPool.GetString(1295356), StringPool.GetString(1204512));
			if (currentAction == StringPool.GetString(361300))
			{
				buttonValidate.Text = StringPool.GetString(1266482);
				// In the period mode, the delete button gets its text, its width adjustment on
				// visibility change and a visibility update only when Globals.LicenseFileFlag is
				// set and Globals.VersionNumber is at least 860.
				if(Globals.LicenseFileFlag && Globals.VersionNumber >= 860)
				{
					buttonDelete.Text = StringPool.GetString(1145987);
					buttonDelete.VisibleChanged += AdjustToggleButtonWidth;
					UpdateButtonVisibility();
				}
			}

			buttonExport.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1304650), StringPool.GetString(1304683), StringPool.GetString(1304726));
			buttonPrint.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1304767), StringPool.GetString(1304790), StringPool.GetString(1304819));
			// The save button is visible only in the regime mode.
			buttonSave.Visible = currentAction == StringPool.GetString(249857);
			if (currentAction == StringPool.GetString(424947))
			{
				// The status mode hides the validate button and gives the close button the save
				// button's width.
				buttonValidate.Visible = false;
				buttonClose.Width = buttonSave.Width;
			}

			#endregion

			// Export is enabled only when table 3 has rows.
			buttonExport.Enabled = dataSet.Tables[3].Rows.Count > 0;
			// AcceptChanges marks every row of the data set unchanged, so values set while loading
			// do not appear as pending edits.
			dataSet.AcceptChanges();
		}
	}
}
