/*
 * Handles menu actions for the billing lines editor. Opening a comparison copies the footer table
 * and clones the lines table. It then builds a tab page and a detachable comparison container
 * holding a second LinesEditor, and wires dock, activation, close and first-show handlers that
 * keep OwnerForm.ActiveEditor and focus in step. The remaining handlers cover other menu actions:
 * a bulk comparison-code assignment checked by a SQL query, detail and dock toggles, per-row
 * parameter building that also sets Engine fields, and adding a first row when an empty grid gets
 * focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MercatorApi;
using MercatorTunnel;
using RennoRio.Engine;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Billing.BillingObjects
{
	public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
	{
		#region événements

		private void OpenComparison(object sender, EventArgs e)
		{
			// On crée les tables de comparaison
			DataTable dtPiedComparison = Engine.PIEDS.Table.Copy();
			dtPiedComparison.TableName = Engine.PIEDS.Table.TableName + "_comparison";
			Engine.DataSet.Tables.Add(dtPiedComparison);

			DataTable dtLignesComparison = Engine.LIGNES.Clone();
			dtLignesComparison.TableName = Engine.LIGNES.TableName + "_comparison";
			Engine.DataSet.Tables.Add(dtLignesComparison);

			// The identifier suffixes the container and tab names so that repeated comparisons do
			// not collide.
			var id = Api.Ident();

			// on ajoute la page
			var controlContainer = new BillingPage(OwnerForm, false);
			// Layout stays suspended until ResumeLayout below, so the controls are not laid out
			// again as each one is added.
			controlContainer.SuspendLayout();
			controlContainer.Location = new Point(10, 100);
			controlContainer.Size = new Size(400, 300);
			controlContainer.Name = @"_ContainerEncadre" + id;
			OwnerForm.Controls.Add(controlContainer);

			// on ajoute une tabPage
			var tabItemLinesEditorComparison = new BillingTabItem(OwnerForm.componentContainer, controlContainer, BillingFormMode.Normal);
			tabItemLinesEditorComparison.Name = @"LinesEditorComparison" + id;
			tabItemLinesEditorComparison.Text = Api.Iif_langue(Globals.Langue, "Compare", "Compare", "Compare");
			var currentTabItem = OwnerForm.tabStrip.SelectedTab;
			OwnerForm.tabStrip.Tabs.Add(tabItemLinesEditorComparison);

			// on ajout un "glisable"
			OwnerForm.comparison = new Comparison
			{
				Text = Api.Iif_langue(Globals.Langue, "Comparer", "Comparing", "Comparier") + " : " + OwnerForm.Text
			};
			OwnerForm.comparison.Location = new Point(10, 10);
			OwnerForm.comparison.LeftValueInput.CreateBinding(dtPiedComparison);
			OwnerForm.comparison.MiddleValueInput.CreateBinding(dtPiedComparison);
			OwnerForm.comparison.QuantityInput.CreateBinding(dtPiedComparison);

			controlContainer.Controls.Add(OwnerForm.comparison);
			controlContainer.BringToFront();
			controlContainer.Dock = DockStyle.Fill;

			// on ajoute l'éditeur de lignes de comparaison
			var columnChooser = new LinesEditor(OwnerForm.LinesEditor.Columns, OwnerForm.LinesEditor.EditorFont, OwnerForm.LinesEditor.RowHeight, "LinesEditorComparison_", Engine);
			// Seeds the comparison editor with one empty row, then accepts changes on
			// LIGNES_COMPARE so that the seeded row is not treated as a pending edit.
			columnChooser.AddRowAtEnd(null, null);
			Engine.LIGNES_COMPARE.AcceptChanges();

			OwnerForm.comparison.Controls.Add(columnChooser);
			OwnerForm.comparison.Editor = columnChooser;
			columnChooser.BringToFront();
			columnChooser.Dock = DockStyle.Fill;
			// Details are shown only when TYPEVA equals 0x4 or 0x2; any other code hides them.
			columnChooser.ShowDetails = (Convert.ToInt32(Engine.SEQUENC["TYPEVA"]) == 0x4) || (Convert.ToInt32(Engine.SEQUENC["TYPEVA"]) == 0x2);

			controlContainer.ResumeLayout(false);
			// Leaves a 10-pixel margin on each side, matching the (10,10) location; the anchors
			// then keep those margins when the container resizes. For example, a 400x300 container
			// gives 380x280.
			OwnerForm.comparison.Size = new Size(controlContainer.Width - 20, controlContainer.Height - 20);
			OwnerForm.comparison.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			OwnerForm.comparison.DockStateChanged += new EventHandler(OnDockStateChanged);

			// Clicking the new tab and then the previously selected one shows the comparison page
			// once, then returns the user to the tab they were on.
			tabItemLinesEditorComparison.PerformClick();
			currentTabItem.PerformClick();

			// Sets the offset used for the detached window before undocking it.
			OwnerForm.comparison.DeltaLocationWenDetached = new Point(25, 25);
			OwnerForm.comparison.Undock();

			OwnerForm.ActiveEditor = BillingFormActiveLinesEditor.Comparison;

			// These handlers are attached only after Undock, because FormWhenUndocked is used here
			// once the container has been undocked.
			OwnerForm.comparison.FormWhenUndocked.Activated += new EventHandler(OnUndockedFormActivated);
			OwnerForm.comparison.FormWhenUndocked.FormClosed += new FormClosedEventHandler(OnUndockedFormClosed);
			OwnerForm.comparison.FormWhenUndocked.Shown += new EventHandler(OnFormShown);
			// Raised last, once the tables, editor and handlers are all in place.
			OwnerForm.BillingEngine.RaiseInitiateCompare();
		}

    /// <summary>
	/// Donne le focus à la grille de comparaison
	/// </summary>
    private void OnFormShown(object sender, EventArgs e)
    {
      // Detaches itself, so the comparison grid takes focus only the first time the window is
      // shown.
      OwnerForm.comparison.FormWhenUndocked.Shown -= OnFormShown;
      OwnerForm.comparison.Editor.grid.Focus();
    }

		private void OnUndockedFormClosed(object sender, FormClosedEventArgs e)
		{
			// Only Activated and FormClosed are detached here; OnDockStateChanged attaches them
			// again on the next undock.
			OwnerForm.comparison.FormWhenUndocked.Activated -= OnUndockedFormActivated;
			OwnerForm.comparison.FormWhenUndocked.FormClosed -= OnUndockedFormClosed;
		}

		private void OnUndockedFormActivated(object sender, EventArgs e)
		{
			OwnerForm.ActiveEditor = BillingFormActiveLinesEditor.Comparison;
		}

		private void OnDockStateChanged(object sender, EventArgs e)
		{
			if (OwnerForm.comparison.DockState == DetachableContainer.DockStateEnum.Docked)
			{
				// Growing the width by one and shrinking it back triggers the form's resize
				// handling, so the redocked container is laid out again without changing the final
				// size.
				OwnerForm.Width = OwnerForm.Width + 1;
				OwnerForm.Width = OwnerForm.Width - 1;
				return;
			}
			OwnerForm.comparison.FormWhenUndocked.Activated += OnUndockedFormActivated;
			OwnerForm.comparison.FormWhenUndocked.FormClosed += OnUndockedFormClosed;
		}

		private void ApplyBulkValue(object sender, EventArgs e)
		{
			// An empty table has nothing to update, so no prompt is shown.
			if (LinesTable.Rows.Count == 0)
			{
				return;
			}

			// dm records whether the filtered selection matched anything; when it did not, every
			// row sorted by Ligne is used and the prompt wording changes to match.
			var dm = true;
			DataRow[] drs = LinesTable.Select(StringTable.StringPool.GetString(140225), "Ligne");
			if (drs.Length == 0)
			{
				drs = LinesTable.Select("", "Ligne");
				dm = false;
			}

			// The maximum input length comes from the field definition in
			// Engine.billing.FieldListLignes.
			var letter = Dialogs.AskString(dm ? _Divers.Iif_langue(Globals.Langue, "Veuillez entrer le code comparaison BL à associer aux éléments sélectionnés :", "Please enter the BL comparison code to associate with the selected elements:", "Por favor, introduzca el código de comparación BL para asociar con los elementos seleccionados:") : _Divers.Iif_langue(Globals.Langue, "Veuillez entrer le code comparaison BL à associer à toutes les lignes affichées :", "Please enter the BL comparison code to be associated with all the elements displayed:", "Por favor, introduzca el código de comparación BL a ser asociado con todos los elementos que aparecen:"), "", true, Engine.billing.FieldListLignes[StringTable.StringPool.GetString(1353841)].Length);
			// An empty answer or a cancel leaves the rows unchanged.
			if (string.IsNullOrEmpty(letter))
			{
				return;
			}

			var sqlQ = "";
			// Variable declarations are prepended only for the engines whose field list defines
			// this field as a string; the A engine is checked only when it exists.
			if (Globals.EngineBillingV.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(1353841)))
			{
				if (Globals.EngineBillingV.FieldListLignes[StringTable.StringPool.GetString(1353841)].IsString)
				{
					sqlQ += @"
Declare @NC smallint;SELECT @NC = columnproperty(object_id(@Table + @Extension),@Colonne,'IsComputed')";
				}
			}

			if (Globals.EngineBillingA != null)
			{
				if (Globals.EngineBillingA.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(1353841)))
				{
					if (Globals.EngineBillingA.FieldListLignes[StringTable.StringPool.GetString(1353841)].IsString)
					{
						sqlQ += @"
Declare @NC1 smallint;SELECT @NC1 = columnproperty(object_id(@Table1 + @Extension1),@Colonne1,'IsComputed')";
					}
				}
			}

			sqlQ += StringTable.StringPool.GetString(1357898);

			// The entered code and the document identity are passed as typed parameters.
			DataSet ds = Api.Zselect(Globals.RepDataValue, sqlQ, new MercatorSqlParam("@Champ", letter, SqlDbType.Char), new MercatorSqlParam("@Collection", Engine.Id, SqlDbType.Char), new MercatorSqlParam("@DocId", Engine.Journal, SqlDbType.Char), new MercatorSqlParam("@Piece", Engine.Piece, SqlDbType.Decimal));

			// A null result ends the action without changing any rows.
			if (ds == null)
			{
				return;
			}

			// A true result flag means the document level blocks this field on lines, so the user
			// is warned and no row is written.
			if (Convert.ToBoolean(ds.Tables[0].Rows[0]["result"]))
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Attention la saisie du champ comparaison BL au niveau de la ligne est interdite du fait de son initialisation au niveau du document. L'opération n'a pas été effectuée !", "Warning : BL comparison field cannot be changed at line level. Operation failed !", "Advertencia: la entrada de campo de comparación BL en el nivel de línea es inválido. La operación no se llevó a cabo!"));
				return;
			}

			foreach (DataRow dr in drs)
			{
				dr["CodeComparaisonCGEBL"] = letter;
			}
		}

		private void ToggleDetails(object sender, EventArgs e)
		{
			ShowDetails = !ShowDetails;
			// Totals are refreshed after the flip so they match the new detail setting.
			RefreshTotals();
		}

		private void ToggleDock(object sender, EventArgs e)
		{
			if (OwnerForm.comparison.DockState == DetachableContainer.DockStateEnum.Undocked)
			{
				OwnerForm.comparison.Redock();
				return;
			}
			OwnerForm.comparison.Undock();
		}

		/// <summary>
		/// Builds a dictionary from three footer values, a fresh identifier, and row values taken
		/// from the given row. Each optional group is added only if its option is present, its
		/// columns exist, rowIndex is 0 or more, and its parameter equals the enabled value. As a
		/// side effect it sets the matching Engine fields.
		/// </summary>
		private Dictionary<string, object> BuildRowParameters(int rowIndex)
		{
			Func<int, string> text = StringTable.StringPool.GetString;

			// The Engine fields are reset first, so values from an earlier row do not remain when
			// a group is skipped; int.MinValue marks the absence of a default row.
			Engine.Comment = null;
			Engine.Memo = null;
			Engine.BankCode = null;
			Engine.Currency = null;
			Engine.DefaultRowIndex = int.MinValue;

			var parameters = new Dictionary<string, object>();
			foreach (int footerId in new[] { 4610, 23601, 26560 })
			{
				string footerKey = text(footerId);
				parameters.Add(footerKey, Engine.PIEDS[footerKey]);
			}
			parameters.Add(text(27911), Api.Ident());

			string lineKey = text(1892);
			// A negative rowIndex skips every row-based entry, leaving only the footer values and
			// the identifier.
			if (LinesTable.Columns.Contains(lineKey) && rowIndex >= 0)
			{
				parameters.Add(lineKey, LinesTable.Rows[rowIndex][lineKey]);
			}

			string enabledValue = text(1878);

			string commentKey = text(139967);
			string memoKey = text(213623);
			if (Globals.OptionsValue.Contains(text(58306)) && LinesTable.Columns.Contains(commentKey) && LinesTable.Columns.Contains(memoKey) && rowIndex >= 0 && Globals.ParamsMap[text(949163)] == enabledValue)
			{
				DataRow row = LinesTable.Rows[rowIndex];
				parameters.Add(commentKey, row[commentKey]);
				parameters.Add(memoKey, row[memoKey]);
				Engine.Comment = row[commentKey].ToString();
				Engine.Memo = row[memoKey].ToString();
			}

			string bankKey = text(139948);
			string currencyKey = text(213640);
			if (Globals.OptionsValue.Contains(text(58649)) && LinesTable.Columns.Contains(bankKey) && LinesTable.Columns.Contains(currencyKey) && rowIndex >= 0 && Globals.ParamsMap[text(949184)] == enabledValue)
			{
				DataRow row = LinesTable.Rows[rowIndex];
				parameters.Add(bankKey, row[bankKey]);
				parameters.Add(currencyKey, row[currencyKey]);
				Engine.BankCode = row[bankKey].ToString();
				Engine.Currency = row[currencyKey].ToString();
			}

			string defaultRowKey = text(139225);
			// This group applies only to sales documents, and the cell value must be convertible
			// to an int.
			if (Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale && LinesTable.Columns.Contains(defaultRowKey) && rowIndex >= 0 && Globals.ParamsMap[text(1358117)] == enabledValue)
			{
				parameters.Add(defaultRowKey, LinesTable.Rows[rowIndex][defaultRowKey]);
				Engine.DefaultRowIndex = Convert.ToInt32(LinesTable.Rows[rowIndex][defaultRowKey]);
			}

			return parameters;
		}

		private void OnGridEnter(object sender, EventArgs e)
		{
			// Detaches itself, so the automatic first row is considered only on the first entry
			// into the grid.
			grid.Enter -= OnGridEnter;
			if (grid.Rows.Count == 0 && !Engine.isReadOnly && OwnerForm.actionButton.Enabled)
			{
				// If the form was unmodified before the automatic row was added, accepting changes
				// keeps it unmodified.
				bool wasModified = OwnerForm.IsModified;
				AddRowAtEnd(null, null);
				if (!wasModified)
				{
					Engine.WorkingData.AcceptChanges();
				}
			}
		}

		private void UpdateActiveMode(object sender, EventArgs e)
		{
			// Without an owner form there is no active editor to update.
			if (OwnerForm == null)
			{
				return;
			}
			// ForceRecalc selects the comparison mode; otherwise the standard editor becomes
			// active.
			OwnerForm.ActiveEditor = ForceRecalc ? BillingFormActiveLinesEditor.Comparison : BillingFormActiveLinesEditor.Standard;
		}

		#endregion
	}
}
