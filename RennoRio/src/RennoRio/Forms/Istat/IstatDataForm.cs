/*
 * Edits and exports one month of dispatch or arrival declaration lines, held in a DataTable that
 * is bound to a custom grid. ShowStatic is the entry point: it forces the format when required and
 * checks a required option. It asks for company and month, reuses an already-open form for the
 * same request, loads lookup and company data, takes the rows from a saved draft or a built query,
 * writes the draft, and only then opens the form. Load builds the grid columns by hand from
 * Globals.IstatFormatValue and a ParamsMap test, and code edits pass through CellValueChanged,
 * CellValidated and AcceptRow. The export and mail actions both call Save, which checks the rows,
 * writes either separator-delimited Itx text or schema-checked XML, and returns the path or null;
 * _Dt, _DsDb and the global format value are shared by every step.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Collections.Generic;

using MercatorApi;

using RennoRio;
using RennoRio.Sig;
using RennoRio.Reporting;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.Validators;
using RennoRio.GridPro;
using RennoRio.BoutonsPro;
using RennoRio._Dialogs;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar.Controls;
using Dialogs2;

namespace RennoRio.Forms.Istat {
	/// <summary>
	/// Implements the printing interfaces through DataSourceForReport, ParametersForReport,
	/// StandardPrintableFormType and PrintPrev, and IPreviousFiduString through a plain stored
	/// string. One instance covers a single flow, period and company id, and ShowStatic uses that
	/// triple to find an open form.
	/// </summary>
	public class IstatDataForm : BaseForm, IPreviousFiduString, IPrintableForm, IStandardPrintableForm {
		/// <summary>
		/// Chooses the default query builder, the flow code written into the output, the title
		/// piece and the draft file name, where the member name itself is inserted through
		/// ToString, e.g. Arrivals.
		/// </summary>
		public enum IntrastatEnum { Dispatches, Arrivals };
		/// <summary>
		/// Fixed for the life of the form; Save reads it for the flow code, and the export and mail
		/// buttons read it to pick the FiduActionTypes value.
		/// </summary>
		private IntrastatEnum _TypeVA;
		/// <summary>
		/// The month-and-year string returned by AskMonthYear; Save and ShowStatic take the month
		/// from its first two characters and the year from its last four.
		/// </summary>
		private string _Period;
		/// <summary>
		/// Company id chosen in ShowStatic, or empty; when non-empty it goes into the title, the
		/// draft name and the output subfolder.
		/// </summary>
		private string _MultiSoc;
		/// <summary>
		/// Auxiliary data built by ShowStatic: tables 0 to 3 feed the combo columns, and row 0 of
		/// table 4 holds the company values that Save, the mail button and ParametersForReport
		/// read.
		/// </summary>
		private DataSet _DsDb;
		/// <summary>
		/// Path of the XML draft; the save button and Save overwrite it through
		/// SaveDataGridViewInFile, and it is passed to reports as a parameter.
		/// </summary>
		private string _File;
		/// <summary>
		/// The grid's data source; every edit, row operation, draft write and file write acts on
		/// this same table.
		/// </summary>
		private DataTable _Dt;
		/// <summary>
		/// Set by RemoveRow and ClearRows and never cleared in this class, so after one removal
		/// DatasetHasChangesToSave keeps reporting changes until _TabAccepted is set.
		/// </summary>
		private bool _bGridModified;
		/// <summary>
		/// Set only after the save button has written the draft; from then on
		/// DatasetHasChangesToSave returns false, so FormClosing does not ask again.
		/// </summary>
		private bool _TabAccepted;
		/// <summary>
		/// Column of the last value change in a data cell; CellValidated compares it with the
		/// validated column to decide whether to run the code lookup.
		/// </summary>
		private DataGridViewColumn _ColClicked;

		/// <summary>
		/// Container owned by the form; the grid is created with it and Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private BleuPro busseBarPro1;
		private ButtonXPro buttonX1;
		private ButtonXPro buttonX2;
		private ButtonXPro buttonX3;
		private ButtonItemPro buttonItemPro3;
		private ButtonItemPro buttonItemPro4;
		private ButtonXPro buttonX4;
		private ButtonItemPro buttonItemPro1;
		private ButtonItemPro buttonItemPro2;
		private ButtonItemPro buttonItemPro5;
		private ButtonItemPro buttonItemPro6;
		private DataGridViewXPro dataGridViewXPro1;

		/// <summary>
		/// Carries one output line to LineAddedToFile handlers: Dr is the table row being written
		/// and NumLine the 1-based counter that Save also writes as the line number. FileContent
		/// hands over the StringBuilder holding the whole file so far, not just the current line.
		/// </summary>
		public class LineAddedToFileEventArgs : EventArgs {
			private DataRow _Dr;
			private StringBuilder _FileContent;
			private int _NumLigne;
			/// <summary>
			/// Public field left false by the constructor; Save reads it after the handlers return
			/// and, when it is true, destroys the progress display and returns null before anything
			/// is written to disk.
			/// </summary>
			public bool Cancel;
			public LineAddedToFileEventArgs(DataRow dr, StringBuilder sb, int i_ligne) {
				_Dr=dr;
				_FileContent=sb;
				_NumLigne=i_ligne;
			}
			public DataRow Dr { get { return _Dr; } }
			public StringBuilder FileContent { get { return _FileContent; } }
			public int NumLine { get { return _NumLigne; } }
		}

		/// <summary>
		/// Raised once per row for both output kinds. In Itx text the line break is appended after
		/// the handlers run; in XML the row's closing text is already in FileContent when they run.
		/// </summary>
		public delegate void LineAddedToFileEventHandler(object sender, LineAddedToFileEventArgs e);
		public event LineAddedToFileEventHandler LineAddedToFile;

		/// <summary>
		/// Only stores the arguments and builds the designer controls and the title; the grid
		/// columns are created later in Load, which needs _DsDb and _Dt to be set here first. The
		/// title joins a language-chosen prefix, the flow piece, the period and, when there is one,
		/// the company id.
		/// </summary>
		public IstatDataForm(IntrastatEnum type_va, string mois, string multi_soc, DataTable dt_data, DataSet ds_aux, string savedDataSet) : base(StringPool.GetString(1378952)) {
			this._TypeVA=type_va;
			this._Period=mois;
			this._MultiSoc=multi_soc;
			this._Dt=dt_data;
			this._DsDb=ds_aux;
			this._File=savedDataSet;
			
			InitializeComponent();
			
			this.Text =
				_Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1379014),
					StringPool.GetString(1379014),
					StringPool.GetString(1378979)
				) +
				(
					_TypeVA==IntrastatEnum.Arrivals
							? StringPool.GetString(1379043) + _Divers.Iif_langue(Globals.Langue,
								StringPool.GetString(1336997),
								StringPool.GetString(1337014),
								StringPool.GetString(1337035)
							)
							: StringPool.GetString(1379052) + _Divers.Iif_langue(Globals.Langue,
								StringPool.GetString(1336928),
								StringPool.GetString(1336949),
								StringPool.GetString(1336974)
							)
				) + StringPool.GetString(5243) + this._Period +
				(
						!string.IsNullOrEmpty(_MultiSoc) ? StringPool.GetString(5243) + _MultiSoc : ""
				);

			// From version 850 on, the title also shows the active format through the enum's
			// ToString, e.g. XmlExtended.
			if(Globals.VersionNumber >= 850) {
				this.Text += StringPool.GetString(16805) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(995506), StringPool.GetString(995519), StringPool.GetString(995506)) + StringPool.GetString(21550) + Globals.IstatFormatValue.ToString() + StringPool.GetString(16911);
			}
		}

		/// <summary>
		/// TypeVA, Period and MultiSoc are compared by ShowStatic with a new request to reactivate
		/// an already-open form instead of opening a second one.
		/// </summary>
		public IntrastatEnum TypeVA { get { return this._TypeVA; } }
		public string Period { get { return this._Period; } }
		public string MultiSoc { get { return this._MultiSoc; } }
		public string File { get { return this._File; } }
		public DataTable Dt { get { return this._Dt; } }
		/// <summary>
		/// Exposes the bound grid to code that holds a reference to this form.
		/// </summary>
		public DataGridViewXPro Grid { get { return this.dataGridViewXPro1; } }

		/// <summary>
		/// Stored for the IPreviousFiduString interface; nothing in this class reads or writes it
		/// besides the property.
		/// </summary>
		private string _PreviousFiduString = "";
		public string PreviousFiduString { get { return this._PreviousFiduString; } set { this._PreviousFiduString = value; } }

		/// <summary>
		/// Builds every grid column by hand in a fixed order: colPays, colFlux, optional colAct and
		/// colDer, the code column colAcha, the read-only label, amount, quantity, weight, optional
		/// colUnite and the hidden flag. Column 0 is therefore colPays, the cell that AddRow and
		/// InsertRow select. Handlers are wired only after all columns exist, and the customizer
		/// hook runs at the very end, so it sees the finished grid.
		/// </summary>
		private void IstatForm_Load(object sender, EventArgs e) {
			dataGridViewXPro1.AllowRupture = false;
			dataGridViewXPro1.AllowFilter = false;

			// Must be off before DataSource is set; otherwise the grid would generate its own
			// column for every DataTable column alongside the ones added below.
			dataGridViewXPro1.AutoGenerateColumns = false;
			dataGridViewXPro1.AllowUserToAddRows = false;

			// The table is bound before the columns are added; each added column attaches to it
			// through its DataPropertyName.
			dataGridViewXPro1.DataSource = _Dt;

			dataGridViewXPro1.RemoveDbNullBeforeValidated = true;
			dataGridViewXPro1.ColumnsSortable = false;

			dataGridViewXPro1.IgnoreAutoDim = true;

			// Combo columns store the ValueMember of the chosen lookup row into the table column
			// named by DataPropertyName and display its DisplayMember; colPays takes its list from
			// _DsDb.Tables[0].
			DataGridViewComboBoxExColumn colPays = new DataGridViewComboBoxExColumn();
			colPays.DropDownStyle = ComboBoxStyle.DropDownList;
			colPays.Name = StringPool.GetString(33242);
			colPays.HeaderText = _Divers.Iif_langue(Globals.Langue,
				StringPool.GetString(1212304),
				StringPool.GetString(1212319),
				StringPool.GetString(1212328)
			);
			colPays.DataPropertyName = StringPool.GetString(33242);
			colPays.DataSource = _DsDb.Tables[0];
			colPays.DisplayMember = StringPool.GetString(23616);
			colPays.ValueMember = StringPool.GetString(107768);
			colPays.Width = 150;
			int igen = dataGridViewXPro1.Columns.Add(colPays);

			// Same pattern with _DsDb.Tables[1]; the XML branch of Save converts this value with
			// Convert.ToInt16, so the stored values must be numeric there.
			DataGridViewComboBoxExColumn colFlux = new DataGridViewComboBoxExColumn();
			colFlux.DropDownStyle = ComboBoxStyle.DropDownList;
			colFlux.Name = StringPool.GetString(249825);
			colFlux.HeaderText = _Divers.Iif_langue(Globals.Langue,
				StringPool.GetString(1360211),
				StringPool.GetString(1360234),
				StringPool.GetString(1360211)
			);
			colFlux.DataPropertyName = StringPool.GetString(249825);
			colFlux.DataSource = _DsDb.Tables[1];
			colFlux.DisplayMember = StringPool.GetString(23616);
			colFlux.ValueMember = StringPool.GetString(107768);
			colFlux.Width = 150;
			int converter = dataGridViewXPro1.Columns.Add(colFlux);

			// Present in every format except XmlStandard, in step with the required-column lists
			// in Save, which leave this column out only for XmlStandard.
			if (Globals.IstatFormatValue!=IstatFormatEnum.XmlStandard) {
				DataGridViewComboBoxExColumn colAct = new DataGridViewComboBoxExColumn();
				colAct.DropDownStyle = ComboBoxStyle.DropDownList;
				colAct.Name = StringPool.GetString(33231);
				colAct.HeaderText = _Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1360257),
					StringPool.GetString(1360276),
					StringPool.GetString(1360257)
				);
				colAct.DataPropertyName = StringPool.GetString(33231);
				colAct.DataSource = _DsDb.Tables[2];
				colAct.DisplayMember = StringPool.GetString(23616);
				colAct.ValueMember = StringPool.GetString(107768);
				colAct.Width = 150;
				dataGridViewXPro1.Columns.Add(colAct);
			}

			// Only XmlExtended gets this column, and its items come from BuildInstructionsText
			// rather than from a table in _DsDb.
			if (Globals.IstatFormatValue==IstatFormatEnum.XmlExtended) {
				DataGridViewComboBoxExColumn colDer = new DataGridViewComboBoxExColumn();
				colDer.DropDownStyle = ComboBoxStyle.DropDownList;
				colDer.Name = StringPool.GetString(33287);
				colDer.HeaderText = _Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1360303),
					StringPool.GetString(1360320),
					StringPool.GetString(1360337)
				);
				colDer.DataPropertyName = StringPool.GetString(33287);
				List<TorlevikComboItem> listDER = new List<TorlevikComboItem>();
				String StrDER=BuildInstructionsText();
				int i=1;
				// Items are read in pairs by index from the instructions text until no value is
				// found; a text without the value delimiters gives an empty list.
				string valueItem = Api.StrExtract(StrDER, StringPool.GetString(758268), StringPool.GetString(1360356), i);
				string textItem = Api.StrExtract(StrDER, StringPool.GetString(1360373), StringPool.GetString(758314), i);
				// Example: if pairs 1 and 2 are found and pair 3 yields an empty value, the list
				// gets two items and the loop ends with i at 3.
				while (valueItem!="") {
					listDER.Add(new TorlevikComboItem(textItem, valueItem));
					i++;
					valueItem = Api.StrExtract(StrDER, StringPool.GetString(758268), StringPool.GetString(1360356), i);
					textItem = Api.StrExtract(StrDER, StringPool.GetString(1360373), StringPool.GetString(758314), i);
				}
				// The member names refer to TorlevikComboItem properties; the value stored in the
				// table is the extracted value text of the chosen item.
				colDer.DisplayMember = StringPool.GetString(9685);
				colDer.ValueMember = StringPool.GetString(9708);
				colDer.DataSource = listDER;
				colDer.Width = 150;
				int col = dataGridViewXPro1.Columns.Add(colDer);
			}

			// Plain text column for the code; typing here and leaving the cell triggers the lookup
			// in IstatForm_CellValidated, which fills the label and the flag.
			DataGridViewTextBoxColumn colAcha = new DataGridViewTextBoxColumn();
			colAcha.Name = StringPool.GetString(1360388);
			colAcha.HeaderText = _Divers.Iif_langue(Globals.Langue,
				StringPool.GetString(670383),
				StringPool.GetString(670383),
				StringPool.GetString(670383)
			);
			colAcha.Width = 85;
			colAcha.DataPropertyName = StringPool.GetString(1360388);
			dataGridViewXPro1.Columns.Add(colAcha);

			// The label column is added by name and header text and then configured through the
			// name indexer; it is read-only and gray because only AcceptRow fills it.
			int igenr = dataGridViewXPro1.Columns.Add(StringPool.GetString(71970),
				MercatorApi.Api.Iif_langue(Globals.Langue,
					StringPool.GetString(353372),
					StringPool.GetString(670392),
					StringPool.GetString(353387)
				)
			);
			dataGridViewXPro1.Columns[StringPool.GetString(71970)].Width = 200;
			dataGridViewXPro1.Columns[StringPool.GetString(71970)].DataPropertyName = StringPool.GetString(71970);
			dataGridViewXPro1.Columns[StringPool.GetString(71970)].ReadOnly = true;
			dataGridViewXPro1.Columns[StringPool.GetString(71970)].DefaultCellStyle.ForeColor=Color.Gray;

			// Amount column; quantity shares its Increment of 0 and its display format, while
			// weight uses Globals.PictBase instead.
			DataGridViewDoubleTextBoxColumn colMontant = new DataGridViewDoubleTextBoxColumn();
			colMontant.Name = StringPool.GetString(1360401);
			colMontant.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue,
				StringPool.GetString(1360412),
				StringPool.GetString(1360425),
				StringPool.GetString(1360440)
			);
			
			colMontant.Width = 75;
			colMontant.DisplayFormat = StringPool.GetString(1360451);
			colMontant.DataPropertyName = StringPool.GetString(1360401);
			colMontant.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
			colMontant.Increment=0;
			dataGridViewXPro1.Columns.Add(colMontant);		
          
			// Quantity column with MinValue 0; whether it can be edited is decided per row in
			// colQte_BeforeCellPaint.
			DataGridViewDoubleTextBoxColumn colQte = new DataGridViewDoubleTextBoxColumn();
			colQte.Name = StringPool.GetString(539);
			colQte.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue,
				StringPool.GetString(885820),
				StringPool.GetString(1360474),
				StringPool.GetString(1360493)
			);
			colQte.Width = 75;
			colQte.DisplayFormat = StringPool.GetString(1360451);
			colQte.DataPropertyName = StringPool.GetString(539);
			colQte.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
			
			colQte.Increment=0;
			colQte.MinValue=0;
			// Removing the handler before adding it prevents a duplicate subscription if this code
			// runs twice.
			colQte.BeforeCellPaint-=colQte_BeforeCellPaint;
			colQte.BeforeCellPaint+=colQte_BeforeCellPaint;

			int nid = dataGridViewXPro1.Columns.Add(colQte);

			// Weight column; ShowStatic drops query rows whose weight rounds to zero before the
			// form ever sees them.
			DataGridViewDoubleTextBoxColumn colKilo = new DataGridViewDoubleTextBoxColumn();
			colKilo.Name = StringPool.GetString(1450);
			colKilo.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue,
				StringPool.GetString(989755),
				StringPool.GetString(1205254),
				StringPool.GetString(1205001)
			);
			colKilo.Width = 75;
			colKilo.DisplayFormat = Globals.PictBase;
			colKilo.DataPropertyName = StringPool.GetString(1450);
			colKilo.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
			
			colKilo.Increment=0;
			int res = dataGridViewXPro1.Columns.Add(colKilo);
		
			// The unit column exists only when the own-country parameter matches, and the same
			// test adds the unit to the output and to the required columns.
			if(Globals.ParamsMap[StringPool.GetString(249840)]==StringPool.GetString(249857)) {
				DataGridViewComboBoxExColumn colUnite = new DataGridViewComboBoxExColumn();
				colUnite.DropDownStyle = ComboBoxStyle.DropDownList;
				colUnite.Name = StringPool.GetString(1360514);
				colUnite.HeaderText = _Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1360527),
					StringPool.GetString(1360540),
					StringPool.GetString(1360527)
				);
				colUnite.DataPropertyName = StringPool.GetString(1360514);
				colUnite.DataSource = _DsDb.Tables[3];
				colUnite.DisplayMember = StringPool.GetString(23616);
				colUnite.ValueMember = StringPool.GetString(107768);
				colUnite.Width = 150;
				dataGridViewXPro1.Columns.Add(colUnite);
			}

			// The hidden flag column must be bound, because the quantity paint handler and
			// AcceptRow read it on every row.
			int numTot = dataGridViewXPro1.Columns.Add(StringPool.GetString(33131), StringPool.GetString(33131));
			dataGridViewXPro1.Columns[StringPool.GetString(33131)].DataPropertyName = StringPool.GetString(33131);
			dataGridViewXPro1.Columns[StringPool.GetString(33131)].Visible=false;

			// The custom grid's keyboard shortcuts call the same four methods as the buttonX4
			// submenu items, which is why those methods accept a null sender and null arguments.
			dataGridViewXPro1.lastRowDownHandler = new EventHandler(AddRow);
			dataGridViewXPro1.ctrlMouseKeyHandler = new EventHandler(InsertRow);
			dataGridViewXPro1.ctrlBackspaceHandler = new EventHandler(RemoveRow);
			dataGridViewXPro1.ctrlYHandler = new EventHandler(ClearRows);

			// CellValueChanged records the changed column and CellValidated consumes it, so a code
			// is looked up only after a value change followed by validation of that same column.
			dataGridViewXPro1.CellValueChanged +=new DataGridViewCellEventHandler(IstatForm_CellValueChanged);
			dataGridViewXPro1.CellValidated+=new DataGridViewCellEventHandler(IstatForm_CellValidated);
			dataGridViewXPro1.Enter+=new EventHandler(dataGridViewXPro1_Enter);

			// Enter in a cell goes through the overload whose arguments carry BlockEnterStop,
			// which lets a failed lookup keep the focus in place.
			dataGridViewXPro1.CellValidatedForEnterPressed=new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(IstatForm_CellValidated);
			dataGridViewXPro1.AutoEnterPressed=true;
			// The read-only label column is skipped by the automatic Enter movement.
			dataGridViewXPro1.AutoEnterPressedIgnoredColumns=new DataGridViewColumn[] { dataGridViewXPro1.Columns[StringPool.GetString(71970)] };

			// Called once, after every column above is in the grid.
			dataGridViewXPro1.OnStandardColumnsCreated();
			
			//focus on grid
			new TimerOneShot(delegate(object dummy_sender, EventArgs dummy_e) { bool bFocus=dataGridViewXPro1.Focus(); });
			
			busseBarPro1.PrefUserName = StringPool.GetString(1360553);
			busseBarPro1.AutomateLayout();

			// Under the own-country setting, e-mail sending is disabled for the XML formats.
			if(Globals.ParamsMap[StringPool.GetString(249840)]==StringPool.GetString(249857) && Globals.IstatFormatValue!=IstatFormatEnum.Itx) {
				buttonItemPro4.Enabled=false;
			}

			//Customisation from assemblies
			if(Globals.MainInstance.Customizer!=null && Globals.MainInstance.Customizer is IFormLoadCustomizer) {
				(Globals.MainInstance.Customizer as IFormLoadCustomizer).FormLoadCustomize(this);
			}
		}

		/// <summary>
		/// The quantity cell is editable only when the row's hidden flag column is true and the
		/// grid is not read-only.
		/// </summary>
		void colQte_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e) {
			DataGridViewDoubleTextBoxColumn ColSender=sender as DataGridViewDoubleTextBoxColumn;
			if(ColSender!=null) {
				if(ColSender.Name==StringPool.GetString(539)) {
					// Enabled is a column-wide property set again before each cell paints, so it
					// always reflects the row being drawn. Example: the integer 0 that AddItem
					// writes as the flag converts to false and disables the quantity; a flag of
					// true enables it unless the grid is read-only.
					ColSender.Enabled=(!dataGridViewXPro1.ReadOnly && Convert.ToBoolean(dataGridViewXPro1.Rows[e.RowIndex].Cells[StringPool.GetString(33131)].Value));
				}
			}
		}

		private void dataGridViewXPro1_Enter(object sender, EventArgs e) {
			// Runs once: the handler unhooks itself, adds a first row when the table is empty, and
			// accepts changes so that this initial row alone does not count as unsaved.
			dataGridViewXPro1.Enter -=new EventHandler(dataGridViewXPro1_Enter);
			if (dataGridViewXPro1.Rows.Count == 0) AddRow(null, null);
			// Rows loaded from the query or the draft arrive as Added; accepting them here keeps
			// the close prompt for real edits.
			_Dt.AcceptChanges();
		}

		/// <summary>
		/// Only remembers the column, and only for data cells, since index -1 marks a header; no
		/// lookup happens here.
		/// </summary>
		private void IstatForm_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
			if (e.ColumnIndex > -1)
				if (e.RowIndex > -1)
					_ColClicked=dataGridViewXPro1.Columns[e.ColumnIndex];
		}

		/// <summary>
		/// Fills the code, label and flag from the looked-up row, or clears them for null. The
		/// quantity is reset to 0 whenever the flag is false, so a quantity never stays on a code
		/// that does not accept one.
		/// </summary>
		private void AcceptRow(int j, DataRow sel) {
			if (sel == null) {
				dataGridViewXPro1.Rows[j].Cells[StringPool.GetString(1360388)].Value="";
				dataGridViewXPro1.Rows[j].Cells[StringPool.GetString(71970)].Value="";
				dataGridViewXPro1.Rows[j].Cells[StringPool.GetString(33131)].Value=false;
				dataGridViewXPro1.Rows[j].Cells[StringPool.GetString(539)].Value=0;
				return;
			}

			// The cells write through the binding into _Dt; the code cell receives the lookup
			// row's value column, the same column the chooser lists as the code.
			dataGridViewXPro1.Rows[j].Cells[StringPool.GetString(1360388)].Value = sel[StringPool.GetString(107768)];
			dataGridViewXPro1.Rows[j].Cells[StringPool.GetString(71970)].Value = sel[StringPool.GetString(23616)];
			dataGridViewXPro1.Rows[j].Cells[StringPool.GetString(33131)].Value = sel[StringPool.GetString(33131)];
			if (!Convert.ToBoolean(sel[StringPool.GetString(33131)]))
				dataGridViewXPro1.Rows[j].Cells[StringPool.GetString(539)].Value=0;
		}

		/// <summary>
		/// Adapter for the standard CellValidated event: it wraps the plain arguments into the
		/// Enter-pressed type and calls the overload, and any BlockEnterStop set on that wrapper is
		/// discarded after the call.
		/// </summary>
		private void IstatForm_CellValidated(object sender, DataGridViewCellEventArgs e) {
			IstatForm_CellValidated(sender, new DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
		}
		
		private void IstatForm_CellValidated(object sender, DataGridViewCellEventArgsForEnterPressed e) {
			if (e.ColumnIndex > -1) {
				if (e.RowIndex > -1) {
					// The lookup runs only when this cell was the last one edited, so moving
					// through a cell without typing does not reopen the chooser.
					if (dataGridViewXPro1.Columns[e.ColumnIndex].Name == StringPool.GetString(1360388)) {
						if (_ColClicked == dataGridViewXPro1.Columns[e.ColumnIndex]) {
							// The code is compared after its trailing spaces are removed; a blank
							// code clears the row without running any query.
							string str = dataGridViewXPro1.Rows[e.RowIndex].Cells[StringPool.GetString(1360388)].Value.ToString().TrimEnd();
							if (str.TrimEnd() == "") {
								AcceptRow(e.RowIndex, null);
							} else {
								// Exactly one match is taken directly, several open a chooser, and
								// no match, or a cancelled chooser, clears the row and keeps the
								// focus in the cell.
								DataSet fdb = MercatorApi.Api.Zselect(Globals.RepData, string.Format(StringPool.GetString(1360574), Globals.Langue), new MercatorApi.MercatorSqlParam(StringPool.GetString(33120), str));
								// A null result clears the row like a missing match but does not
								// hold the focus in the cell.
								if (fdb == null) {
									AcceptRow(e.RowIndex, null);
									return ;
								}
								// Trailing spaces are trimmed in every result row before its
								// values are copied into the cells.
								MercatorApi.Api.TrimEndDataTable(fdb.Tables[0]);
								if (fdb.Tables[0].Rows.Count == 0) {
									AcceptRow(e.RowIndex, null);
									//focus in same cell
									e.BlockEnterStop=true;
								}
								else if(fdb.Tables[0].Rows.Count == 1) {
									AcceptRow(e.RowIndex,fdb.Tables[0].Rows[0]);
								}
								else {
									// Two ad-hoc columns tell the chooser which result columns to
									// show: the value column as the code, 80 wide, and the label
									// column, 360 wide.
									DataGridViewColumn RetreiveACHAcol_changed = new DataGridViewTextBoxColumn();
									RetreiveACHAcol_changed.Width = 80;
									RetreiveACHAcol_changed.HeaderText = _Divers.Iif_langue(Globals.Langue,
										StringPool.GetString(670383),
										StringPool.GetString(670383),
										StringPool.GetString(670383)
									);
									RetreiveACHAcol_changed.DataPropertyName = StringPool.GetString(107768);
									RetreiveACHAcol_changed.Name = StringPool.GetString(107768);
		
									DataGridViewColumn RetreiveACHAcol_changedMessage = new DataGridViewTextBoxColumn();
									RetreiveACHAcol_changedMessage.Width = 360;
									RetreiveACHAcol_changedMessage.HeaderText = _Divers.Iif_langue(Globals.Langue,
										StringPool.GetString(9685),
										StringPool.GetString(670392),
										StringPool.GetString(353387)
									);
									RetreiveACHAcol_changedMessage.DataPropertyName = StringPool.GetString(23616);
									RetreiveACHAcol_changedMessage.Name = StringPool.GetString(23616);

									// The dialog is modal on Globals.ScreenWindow and disposed by
									// the using block; a null result is taken as a cancel,
									// whatever DialogResult is returned.
									using (FormSeekBrowse formSeek = new FormSeekBrowse(fdb.Tables[0], RetreiveACHAcol_changed, RetreiveACHAcol_changedMessage)) {
										DialogResult msrDial =formSeek.ShowDialog(Globals.ScreenWindow);
										if(formSeek.result!=null) {
											AcceptRow(e.RowIndex,formSeek.result.Record);
										}
										else {
											AcceptRow(e.RowIndex,null);
											//focus in same cell
											e.BlockEnterStop=true;
										}
									}
								}
							}
						}
					}
					// Repaints the quantity cell so its enabled state follows the new flag.
					dataGridViewXPro1.InvalidateCell(dataGridViewXPro1.Rows[e.RowIndex].Cells[StringPool.GetString(539)]);
				}
			}
		}

		/// <summary>
		/// Changes count only while the form has not been accepted, the save button is enabled and
		/// rows are Added or Modified, or rows were removed or cleared; the flag covers deletions,
		/// which this row scan would not see.
		/// </summary>
		private bool DatasetHasChangesToSave() {
			if (_TabAccepted) return false;

			if (!buttonX1.Enabled) return false;

			if (this.dataGridViewXPro1.DataSource == null) return false;

			if (_bGridModified) return true;

			DataTable dt = (DataTable)this.dataGridViewXPro1.DataSource;

			foreach (System.Data.DataRow row in dt.Rows) {
				if (row.RowState == System.Data.DataRowState.Added ||
					row.RowState == System.Data.DataRowState.Modified) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Setting Cancel keeps the form open, so no FormClosed follows; the question text comes
		/// from the numbered overload of Iif_langue.
		/// </summary>
		private void IstatForm_FormClosing(object sender, FormClosingEventArgs e) {
			if(DatasetHasChangesToSave())  {
				if (!Dialogs.AnswerYesNo(
					MercatorApi.Api.Iif_langue(Globals.Langue,
						8
					)
				))
				{
					e.Cancel = true;
					return;
				}
			}
		}
		
		/// <summary>
		/// Runs after the form has closed and hands it to an IFormClosedCustomizer when the
		/// customizer implements that interface.
		/// </summary>
		private void IstatForm_FormClosed(object sender, FormClosedEventArgs e) {
			//Customisation from assemblies
			if(Globals.MainInstance.Customizer!=null) {
				if(Globals.MainInstance.Customizer is IFormClosedCustomizer) {
					(Globals.MainInstance.Customizer as IFormClosedCustomizer).FormClosedCustomize(this);
				}
			}
		}

		/// <summary>
		/// Closes through the normal path, so FormClosing still asks about unsaved changes.
		/// </summary>
		private void buttonX2_Click(object sender, EventArgs e) {
			Close();
		}

		/// <summary>
		/// Itx drafts store the table alone; the XML formats add a second table holding the format,
		/// which the load code checks.
		/// </summary>
		private static void SaveDataGridViewInFile(DataTable dt, string filename) {
			if (Globals.IstatFormatValue == IstatFormatEnum.Itx) {
				Api.DataTableToXmlFile(dt, filename);
			} else {
				DataSet ds = new DataSet(StringPool.GetString(828996));
				// A copy is added because a DataTable can belong to only one DataSet, and _Dt may
				// already belong to the DataSet it was loaded from.
				ds.Tables.Add(dt.Copy());
				DataTable dt2 = new DataTable(StringPool.GetString(1360736));
				// The column is typed as IstatFormatEnum, and ShowStatic later casts Rows[0][0] of
				// this table back to that enum to compare it with the current format.
				DataColumn colBitness = dt2.Columns.Add(StringPool.GetString(1360759), typeof(IstatFormatEnum));
				DataRow drNew = dt2.Rows.Add(new object[] { Globals.IstatFormatValue });
				ds.Tables.Add(dt2);
				Api.DataSetToXmlFile(ds, filename);
			}
		}
		
		/// <summary>
		/// Nothing to save closes at once; a failed save keeps the form open, and _TabAccepted
		/// stops the closing prompt after a good save.
		/// </summary>
		private void buttonX1_Click(object sender, EventArgs e) {
			if (!DatasetHasChangesToSave()) {
				Close();
				return;
			}
			try {
				// The draft is written without AcceptChanges on _Dt; setting _TabAccepted
				// afterwards is what stops the closing prompt.
				SaveDataGridViewInFile(_Dt, _File);
			}  catch(Exception e2) {
				// Any exception from writing shows its message and leaves the form open with
				// _TabAccepted still false.
				Dialogs.Stop(e2.Message);
				return;
			}
			_TabAccepted=true;
			Close();
		}

		/// <summary>
		/// The new row starts as a copy of the reference row, but amounts, quantity, weight, flag,
		/// code and label are reset, so only country, flow and other classifications carry over.
		/// </summary>
		private void AddItem(DataRow _dr, int _rowIndex) {
			Api.DataRowMerge(_dr, _Dt.Rows[_rowIndex]);
			_dr[StringPool.GetString(539)] = 0;
			_dr[StringPool.GetString(1450)] = 0;
			_dr[StringPool.GetString(1360401)] = 0;
			// The flag gets the integer 0, which Convert.ToBoolean reads as false, so the quantity
			// cell stays disabled until a looked-up code sets the flag.
			_dr[StringPool.GetString(33131)]= 0;
			_dr[StringPool.GetString(1360388)]="";
			_dr[StringPool.GetString(71970)]="";
		}
		
		/// <summary>
		/// Appends a row at the end and puts the current cell on its first column. Sender and e are
		/// ignored, so the grid's last-row-down key, the menu item and internal calls with nulls
		/// all share this method.
		/// </summary>
		internal void AddRow(object Sender, EventArgs e) {
			//create a new row
			DataRow new_dr=_Dt.NewRow();

			// The first row has no row to copy, so its content is reset instead.
			if (_Dt.Rows.Count==0) Api.DataRowResetContent(new_dr);
			else AddItem(new_dr, _Dt.Rows.Count - 1);

			_Dt.Rows.Add(new_dr);

			dataGridViewXPro1.Focus();
			try {
				// Any exception from moving the current cell is swallowed; the row stays added
				// either way.
				dataGridViewXPro1.CurrentCell=dataGridViewXPro1.Rows[_Dt.Rows.Count - 1].Cells[0];
			}
			catch {}
		}

		/// <summary>
		/// Inserts a row above the current one, filled from the current row through AddItem; with
		/// an empty table it falls back to AddRow, which needs no row to copy.
		/// </summary>
		internal void InsertRow(object Sender, EventArgs e) {
			if (_Dt.Rows.Count==0) { AddRow(null,null); return; }
			if (dataGridViewXPro1.CurrentRow != null) {
				if (dataGridViewXPro1.CurrentRow.Index < _Dt.Rows.Count) {
					DataRow new_dr=_Dt.NewRow();
					AddItem(new_dr, dataGridViewXPro1.CurrentRow.Index);
					// InsertAt puts the new row above the current one, which moves the current row
					// down; the focus then goes to the new row at Index - 1.
					_Dt.Rows.InsertAt(new_dr, dataGridViewXPro1.CurrentRow.Index);
					
					dataGridViewXPro1.Focus();
					// Example: with the cursor on grid row 3, the new row takes index 3, the old
					// row becomes 4, and Index - 1 selects row 3.
					dataGridViewXPro1.CurrentCell=dataGridViewXPro1.Rows[dataGridViewXPro1.CurrentRow.Index -1].Cells[0];
				}
			}
		}
		
		/// <summary>
		/// Rows.Remove takes the row out of the table completely instead of leaving it in Deleted
		/// state, so the row scan in DatasetHasChangesToSave cannot see the removal and this flag
		/// is set instead.
		/// </summary>
		internal void RemoveRow(object Sender, EventArgs e) {
			if (dataGridViewXPro1.SelectedCells != null) {
				if (dataGridViewXPro1.SelectedCells.Count > 0) {
					// The index check keeps a selection beyond the table's rows from reaching the
					// Rows indexer.
					if (dataGridViewXPro1.SelectedCells[0].RowIndex < _Dt.Rows.Count) {
						// Only the first selected cell's row is removed, since MultiSelect is off.
						_Dt.Rows.Remove(_Dt.Rows[dataGridViewXPro1.SelectedCells[0].RowIndex]);
					}
				}
			}
			_bGridModified = true;
		}
		
		/// <summary>
		/// Asks first; a no answer leaves the table untouched and the flag unchanged.
		/// </summary>
		internal void ClearRows(object Sender, EventArgs e) {
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
				StringPool.GetString(673889),
				StringPool.GetString(673940),
				StringPool.GetString(673981)
			)))
				return;
			// Clearing the current cell first takes the grid out of any cell before the rows under
			// it vanish.
			dataGridViewXPro1.CurrentCell=null;
			_Dt.Rows.Clear();
			_bGridModified = true;
		}

		/// <summary>
		/// Builds and writes the declaration file and returns its path, or null after showing a
		/// message. Unsaved edits are saved only if the user agrees; otherwise they are rolled
		/// back, so the file reflects the last saved state.
		/// </summary>
		private string Save(){
			if (DatasetHasChangesToSave() && Dialogs.AnswerYesNo(
					MercatorApi.Api.Iif_langue(Globals.Langue,
						9
					)))
			{
				try {
					SaveDataGridViewInFile(_Dt, _File);
				}
				catch(Exception e) {
					Dialogs.Stop(e.Message);
					return null;
				}
				// Accepting after a successful draft write makes later change checks ignore these
				// rows; _bGridModified is not reset here.
				_Dt.AcceptChanges();
			}
			else {
				// Runs both when nothing changed and when the user declines, so declined edits are
				// dropped from the grid as well as left out of the file.
				_Dt.RejectChanges();
			}
			
			// All five values come from the first company row in _DsDb.Tables[4]; dbl_depot adds
			// one extra fixed piece to each Itx line.
			string vatNumber = _DsDb.Tables[4].Rows[0][StringPool.GetString(1360772)].ToString();
			string agentId = _DsDb.Tables[4].Rows[0][StringPool.GetString(1360787)].ToString();
			string agentKey = _DsDb.Tables[4].Rows[0][StringPool.GetString(1360804)].ToString();
			string countryCode = _DsDb.Tables[4].Rows[0][StringPool.GetString(1360819)].ToString();
			bool dbl_depot = Convert.ToBoolean(_DsDb.Tables[4].Rows[0][StringPool.GetString(1360836)]);

			// The VAT number is required, and an agent id without an agent key is refused, because
			// both go into every Itx line.
			if (vatNumber == "") {
				Dialogs.Stop(
					_Divers.Iif_langue(Globals.Langue,
						StringPool.GetString(1360859),
						StringPool.GetString(1360918),
						StringPool.GetString(1360977)
					)
				);
				return null;
			}
			if (agentId != "" && agentKey == "") {
				Dialogs.Stop(
					_Divers.Iif_langue(Globals.Langue,
						StringPool.GetString(1361052),
						StringPool.GetString(1361143),
						StringPool.GetString(1361218)
					)
				);
				return null;
			}

			// Numbers starting with the own-country prefix keep only their digits; any other
			// number loses its first two characters.
			if (vatNumber.StartsWith(StringPool.GetString(249857))) {
				vatNumber=MercatorApi.Api.NumOnly(vatNumber);
			} else {
				vatNumber=vatNumber.Substring(2);
			}

			// Required columns grow with the format and the ParamsMap test: XmlStandard needs 3,
			// or 4 with the unit under the test; Itx adds colAct, for 4 or 5; XmlExtended adds
			// both colAct and colDer, for 5 or 6.
			string[] cols;
			if (Globals.ParamsMap[StringPool.GetString(249840)]==StringPool.GetString(249857)) {
				if (Globals.IstatFormatValue==IstatFormatEnum.XmlStandard) {
					cols=new string[] { StringPool.GetString(33242), StringPool.GetString(249825), StringPool.GetString(1360388), StringPool.GetString(1360514) };
				} else if (Globals.IstatFormatValue==IstatFormatEnum.XmlExtended) {
					cols=new string[] { StringPool.GetString(33242), StringPool.GetString(249825), StringPool.GetString(1360388), StringPool.GetString(33231), StringPool.GetString(33287), StringPool.GetString(1360514) };
				} else {
					cols=new string[] { StringPool.GetString(33242), StringPool.GetString(249825), StringPool.GetString(1360388), StringPool.GetString(33231), StringPool.GetString(1360514) };
				}
			} else {
				if (Globals.IstatFormatValue==IstatFormatEnum.XmlStandard) {
					cols=new string[] { StringPool.GetString(33242), StringPool.GetString(249825), StringPool.GetString(1360388) };
				} else if (Globals.IstatFormatValue==IstatFormatEnum.XmlExtended) {
					cols=new string[] { StringPool.GetString(33242), StringPool.GetString(249825), StringPool.GetString(1360388), StringPool.GetString(33231), StringPool.GetString(33287) };
				} else {
					cols=new string[] { StringPool.GetString(33242), StringPool.GetString(249825), StringPool.GetString(1360388), StringPool.GetString(33231) };
				}
			}

			// Each required column is checked for empty values, and the first offending cell gets
			// focus before the message; which columns are required depends on the own-country
			// setting and the format.
			foreach (string name in cols) {
				System.Data.DataRow[] foundRows =
					_Dt.Select(String.Format(StringPool.GetString(1361309), name));
				if (foundRows.Length > 0) {
					// DataGridViewRowFromDataRow maps the data row to its grid row, so the
					// offending cell can be selected by column name.
					dataGridViewXPro1.CurrentCell=Api.DataGridViewRowFromDataRow(dataGridViewXPro1, foundRows[0]).Cells[name];
					Dialogs.Stop(
						_Divers.Iif_langue(Globals.Langue,
							StringPool.GetString(1361322),
							StringPool.GetString(1361363),
							StringPool.GetString(1361404)
						)
					);
						return null;
				}
			}

			// One of two pool strings, chosen by flow; it starts the file name and, in XML, also
			// goes into the header and into each item.
			string flowCode = (_TypeVA == IntrastatEnum.Arrivals) ? StringPool.GetString(1308008) : StringPool.GetString(479957);
			// File name is the flow code, month, year and the first three letters of the format
			// name in lower case, e.g. flow + "03" + "2024" + separator + "xml".
			string saveFn = flowCode + Api.Left(_Period, 2) + Api.Right(_Period, 4) + StringPool.GetString(4744) + Globals.IstatFormatValue.ToString().Substring(0,3).ToLower();

			string saveDir;
			// The base folder depends on the same Params entry that ShowStatic tests when choosing
			// the draft folder, so the output and the draft follow the same setting.
			if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1361447)) && Globals.Params[StringPool.GetString(1361447)]==StringPool.GetString(139437)) {
				saveDir = StringPool.GetString(1361468);
			} else {
				saveDir = Globals.RepDataValue + StringPool.GetString(1361499);
			}
			// A non-empty company id adds a subfolder, followed by a pool separator.
			if (_MultiSoc != "") {
				saveDir += _MultiSoc + StringPool.GetString(24849);
			}
			// A folder that cannot be created ends Save with null and without a message from this
			// method.
			if (!Api.DirectoryExists(saveDir)) {
				if (!Api.DirectoryCreate(saveDir)) {
					return null;
				}
			}

			string filename = saveDir + saveFn;

			// An empty Itx declaration still needs one line, so a blank row is added for the loop
			// and removed again after writing.
			bool emptyFile = _Dt.Rows.Count == 0;

			if (emptyFile && Globals.IstatFormatValue==IstatFormatEnum.Itx) {
				DataRow new_dr=_Dt.NewRow();
				Api.DataRowResetContent(new_dr);
				_Dt.Rows.Add(new_dr);
			}

			StringBuilder sb=new StringBuilder();
			// Used only in the XML header, where it is appended to the flow code; XmlStandard gets
			// one pool string and the other formats get the other.
			string formatSuffix = (Globals.IstatFormatValue==IstatFormatEnum.XmlStandard ? StringPool.GetString(811444) : StringPool.GetString(10200));
			
			// The XML header carries the VAT number, a value that differs when the table was
			// empty, the period rebuilt as year, separator and month, and the flow code with its
			// suffix. Example: '03/2024' gives '2024', then the separator, then '03'.
			if(Globals.IstatFormatValue!=IstatFormatEnum.Itx) {
				sb.AppendLine(StringPool.GetString(1361512));
				sb.AppendLine(StringPool.GetString(1361589));
				sb.AppendLine(StringPool.GetString(1361710));
				sb.AppendFormat(StringPool.GetString(1361751), vatNumber);
				sb.AppendLine(StringPool.GetString(1361844));
				sb.AppendLine(StringPool.GetString(1361885));
				sb.AppendLine(StringPool.GetString(1361942));
				sb.AppendFormat(StringPool.GetString(1361985),
					(emptyFile ? StringPool.GetString(1055882) : StringPool.GetString(1362092)),
					Api.Right(_Period, 4) + StringPool.GetString(100433) + Api.Left(_Period, 2),
					flowCode + formatSuffix
				);
				sb.AppendFormat(StringPool.GetString(1362107), flowCode + formatSuffix);
			}

			string sep = StringPool.GetString(113282);
			// i numbers the lines from 1 and is also passed to LineAddedToFile as NumLine.
			int i = 1;
			// The progress count includes the blank placeholder row of an empty Itx file.
			Progress.ProgressCreate(_Dt.Rows.Count);
			foreach (DataRow dr in _Dt.Rows) {
				Progress.ProgressIncrement(1);
				if(Globals.IstatFormatValue==IstatFormatEnum.Itx) {
					// Each Itx field ends with sep, and the line starts with the VAT number joined
					// directly to the first two characters of the company country code.
					sb.Append(vatNumber + Api.Left(countryCode, 2) + sep);
					sb.Append(agentId + sep);
					sb.Append(agentKey + sep);
					// Marks the single placeholder line of an empty declaration with a different
					// value from normal lines.
					sb.Append((emptyFile ? StringPool.GetString(4747) : StringPool.GetString(81429)) + sep);
					sb.Append(i.ToString() + sep);
					sb.Append(StringPool.GetString(1362198));
					// Today's date as yymmdd: 2024-03-07 gives "240307".
					sb.Append((DateTime.Today.Year - 2000).ToString().PadLeft(2, '0') + DateTime.Today.Month.ToString().PadLeft(2, '0') + DateTime.Today.Day.ToString().PadLeft(2, '0') + sep);
					// The period is "mm/yyyy", so Right 2 + Left 2 gives "yymm", e.g. "03/2024"
					// becomes "2403".
					sb.Append(Api.Right(_Period, 2) + Api.Left(_Period, 2) + sep);
					sb.Append((_TypeVA == IntrastatEnum.Arrivals ? StringPool.GetString(12802) : StringPool.GetString(30349)) + sep);
					sb.Append(dr[StringPool.GetString(33242)].ToString() + sep);
					// Only the last character of the colAct and colFlux values is written; for
					// example, a stored '11' writes '1'.
					sb.Append(Api.Right(dr[StringPool.GetString(33231)].ToString(), 1) + sep);
					sb.Append(Api.Right(dr[StringPool.GetString(249825)].ToString(), 1) + sep);
					if (dbl_depot) sb.Append(StringPool.GetString(1362198));
					// The commodity code is written as its first four and last four characters.
					sb.Append(Api.Left(dr[StringPool.GetString(1360388)].ToString(), 4) + Api.Right(dr[StringPool.GetString(1360388)].ToString(), 4) + sep);
					// Amount, quantity and weight share one format string.
					sb.AppendFormat(StringPool.GetString(1362203), dr[StringPool.GetString(1360401)]);
					sb.AppendFormat(StringPool.GetString(1362203), dr[StringPool.GetString(539)]);
					sb.AppendFormat(StringPool.GetString(1362203), dr[StringPool.GetString(1450)]);
					sb.Append(StringPool.GetString(1362234));
					// Each line also carries a value read from ParamsMap, and the unit follows
					// only under the same ParamsMap test that created colUnite in Load.
					sb.Append(Globals.ParamsMap[StringPool.GetString(182119)] + sep);
					if(Globals.ParamsMap[StringPool.GetString(249840)]==StringPool.GetString(249857)) {
						sb.Append(StringPool.GetString(1362234));
						sb.Append(dr[StringPool.GetString(1360514)].ToString());
					}

					// Subscribers may append to the line through FileContent before the line
					// break, or set Cancel to abandon the whole file.
					if(this.LineAddedToFile!=null) {
						LineAddedToFileEventArgs evt_args=new LineAddedToFileEventArgs(dr, sb, i);
						this.LineAddedToFile(this, evt_args);
						if(evt_args.Cancel) {
							Progress.ProgressDestroy();
							return null;
						}
					}

					sb.AppendLine();
				} else {
					sb.AppendLine(StringPool.GetString(1362239));
					sb.AppendFormat(StringPool.GetString(1362276), flowCode);
					sb.AppendFormat(StringPool.GetString(1362369), dr[StringPool.GetString(33242)]);
					// The flow value is converted with Convert.ToInt16, so every row's flow value
					// must convert to a 16-bit integer, or the conversion throws out of Save.
					sb.AppendFormat(StringPool.GetString(1362462), System.Convert.ToInt16(dr[StringPool.GetString(249825)]).ToString());
					// The XML item takes only the last character of the unit value and writes the
					// code in the same first-four plus last-four form as the Itx line.
					sb.AppendFormat(StringPool.GetString(1362555), Api.Right(dr[StringPool.GetString(1360514)].ToString(),1));
					sb.AppendFormat(StringPool.GetString(1362648), (Api.Left(dr[StringPool.GetString(1360388)].ToString(),4) + Api.Right(dr[StringPool.GetString(1360388)].ToString(),4)));
					sb.AppendFormat(StringPool.GetString(1362741), dr[StringPool.GetString(1360401)]);
					sb.AppendFormat(StringPool.GetString(1362862), dr[StringPool.GetString(539)]);
					sb.AppendFormat(StringPool.GetString(1362981), dr[StringPool.GetString(1450)]);
					// XmlExtended items add colAct, also converted through Convert.ToInt16, and
					// the colDer value.
					if(Globals.IstatFormatValue==IstatFormatEnum.XmlExtended) {
						sb.AppendFormat(StringPool.GetString(1363100), System.Convert.ToInt16(dr[StringPool.GetString(33231)]).ToString());
						sb.AppendFormat(StringPool.GetString(1363193), dr[StringPool.GetString(33287)]);
					}
					sb.AppendLine(StringPool.GetString(1363292));
					if(this.LineAddedToFile!=null) {
						LineAddedToFileEventArgs evt_argsx=new LineAddedToFileEventArgs(dr, sb, i);
						this.LineAddedToFile(this, evt_argsx);
						if(evt_argsx.Cancel) {
							Progress.ProgressDestroy();
							return null;
						}
					}
				}
				i++;
			}

			// On the normal path the progress display is also destroyed here, before the footer is
			// added.
			Progress.ProgressDestroy();

			// Removes the blank placeholder row again so the grid and draft stay empty.
			if(emptyFile && Globals.IstatFormatValue==IstatFormatEnum.Itx) {
				// Clear followed by AcceptChanges leaves the table empty and without pending
				// changes, as it was before Save.
				_Dt.Rows.Clear();
				_Dt.AcceptChanges();
			}

			// Closing lines of the XML document; in Itx nothing follows the last line.
			if(Globals.IstatFormatValue!=IstatFormatEnum.Itx) {
				sb.AppendLine(StringPool.GetString(1363331));
				sb.AppendLine(StringPool.GetString(1363362));
				sb.AppendLine(StringPool.GetString(1363389));
			}

			// The whole content is written in one call, after every row and every handler has run.
			Api.StrToFile(sb.ToString(), filename);

			if(Globals.IstatFormatValue!=IstatFormatEnum.Itx) {
				// Non-Itx output is checked against the schema; on failure the file is renamed to
				// another extension, replacing an earlier one, so an invalid file never stays
				// under the real name.
				MercatorApi.Api.XmlValidateRet xmlVal = MercatorApi.Api.XmlValidate(filename, MercatorApi.Api.XsdEnum.IstatBulXml1Xsd);
				if(xmlVal.ListExceptions.Count!=0) {
					StringBuilder sbv=new StringBuilder();
					sbv.AppendLine(String.Format(
						_Divers.Iif_langue(Globals.Langue,
							StringPool.GetString(10958),
							StringPool.GetString(11033),
							StringPool.GetString(11116)
						),
						filename
					));
					sbv.AppendLine();
					// Each error is listed with its message, line number and position, separated
					// by line breaks, with none after the last error.
					foreach(MercatorApi.Api.XmlValidateError err in xmlVal.ListExceptions) {
						sbv.Append(err.Message);
						sbv.Append(StringPool.GetString(1088221)+_Divers.Iif_langue(Globals.Langue,
							StringPool.GetString(375340),
							StringPool.GetString(375349),
							StringPool.GetString(375358))+StringPool.GetString(5243)+err.LineNumber.ToString()+StringPool.GetString(1088221)+_Divers.Iif_langue(Globals.Langue,
							StringPool.GetString(1088230),
							StringPool.GetString(1088247),
							StringPool.GetString(1088230))+StringPool.GetString(5243)+err.LinePosition.ToString());
							if(err!=xmlVal.ListExceptions[xmlVal.ListExceptions.Count-1]) {
								sbv.AppendLine();
							}
					}
					string bad_filename=MercatorApi.Api.ForceExt(filename, StringPool.GetString(1088262));
					if(MercatorApi.Api.FileExists(bad_filename)) {
						MercatorApi.Api.FileDelete(bad_filename);
					}
					MercatorApi.Api.FileMove(filename, bad_filename);
					Dialogs.Stop(sbv.ToString());
					return null;
				}
			}
			// A final existence check catches a write that left no file; only then is the path
			// returned to the caller.
			if(!MercatorApi.Api.FileExists(filename)) {
				Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1363430),
					StringPool.GetString(1363475),
					StringPool.GetString(1363534)
				),filename));
				return null;
			}

			return filename;
		}

		/// <summary>
		/// Export action: asks for a folder, runs Save, copies the produced file there, reports the
		/// target path, calls WebNavigate for the XML formats and finally runs ProcessFiduAction
		/// with DTFECA for arrivals or DTFECV for dispatches. Any early return skips the
		/// ProcessFiduAction call.
		/// </summary>
		private void button3_Click(object sender, EventArgs e) {
			string str = Dialogs.GetDir(
				StringPool.GetString(9177),
				StringPool.GetString(1363587),
				StringPool.GetString(1363610)
			);
			// An empty answer ends the action before Save runs.
			if(str == "") return;

			str = MercatorApi.Api.AddBS(str);

			string filename = Save();
			if(filename == null) return;

			// Any file with the same name already in the target folder is deleted first; when the
			// target folder is the output folder itself, the delete and the copy are skipped.
			if((str + MercatorApi.Api.JustFName(filename)).ToUpper()!=filename.ToUpper() && MercatorApi.Api.FileExists(str + MercatorApi.Api.JustFName(filename))) {
				// A failed delete or copy ends the action without the message and without
				// ProcessFiduAction.
				if (!MercatorApi.Api.FileDelete(str + MercatorApi.Api.JustFName(filename))) {
					return;
				}
			}
			//can't copy same file on itself
			if((str + MercatorApi.Api.JustFName(filename)).ToUpper()!=filename.ToUpper()) {
				if (!MercatorApi.Api.FileCopy(filename, str + MercatorApi.Api.JustFName(filename))) {
					return;
				}
			}

			// The message shows the target folder plus the file name, even when no copy was
			// needed.
			Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
				StringPool.GetString(360894),
				StringPool.GetString(360949),
				StringPool.GetString(360994)
			) + StringPool.GetString(5503) + str + MercatorApi.Api.JustFName(filename));

			if (Globals.IstatFormatValue!=IstatFormatEnum.Itx) {
				MercatorApi.Api.WebNavigate(StringPool.GetString(1363627));
			}
			MultiStatic.ProcessFiduAction(this, (_TypeVA == IntrastatEnum.Arrivals) ? FiduActionTypes.DTFECA : FiduActionTypes.DTFECV);
		}

		/// <summary>
		/// Mail action: asks for confirmation, runs Save, mails the produced file as the only
		/// attachment, reports success, then runs the same ProcessFiduAction as the export. Under
		/// the ParamsMap test, Load disables this menu item for the XML formats.
		/// </summary>
		private void button2_Click(object sender, EventArgs e) {
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
				StringPool.GetString(1363678),
				StringPool.GetString(1363723),
				StringPool.GetString(1363790)
			)))
				return;

			string filename = Save();
			if (filename == null) return;

			// The same address is used as sender and recipient, and the subject ends with the last
			// 12 characters of the file path.
			string adr = _DsDb.Tables[4].Rows[0][StringPool.GetString(1363853)].ToString();
			_Divers.SendMail(
				StringPool.GetString(1336907)+Api.Right(filename, 12),
				adr,
				adr,
				"",
				new string[] { filename }
			);

			Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
				StringPool.GetString(1363872),
				StringPool.GetString(1363929),
				StringPool.GetString(1363970)
			));

			MultiStatic.ProcessFiduAction(this, (_TypeVA == IntrastatEnum.Arrivals) ? FiduActionTypes.DTFECA : FiduActionTypes.DTFECV);
		}

		/// <summary>
		/// Returns a renamed copy of _Dt, so report processing does not touch the grid's own table;
		/// returns null when no table is set.
		/// </summary>
		public System.Data.DataSet DataSourceForReport {
			get {
				if (_Dt == null) return null;

				System.Data.DataSet ds_out=new System.Data.DataSet();
				ds_out.Tables.Add(_Dt.Copy());
				ds_out.Tables[0].TableName=StringPool.GetString(1364013);
				
				// Report data always carries both optional columns, even in formats that do not
				// show them, so one report layout fits every format.
				if(!ds_out.Tables[0].Columns.Contains(StringPool.GetString(33231))) {
					DataColumn colAct=ds_out.Tables[0].Columns.Add(StringPool.GetString(33231), typeof(string));
				}
				if(!ds_out.Tables[0].Columns.Contains(StringPool.GetString(33287))) {
					DataColumn colDer=ds_out.Tables[0].Columns.Add(StringPool.GetString(33287), typeof(string));
				}
				return ds_out;
			}
		}

		/// <summary>
		/// Collects fixed parameters (flow, period, company id, title, draft path) and one
		/// parameter for each company column, holding the raw value from row 0 of Tables[4].
		/// Dictionary.Add throws on a repeated key, so two company columns that map to the same
		/// name make the getter throw.
		/// </summary>
		public Dictionary<String,Object> ParametersForReport {
			get {
				Dictionary<String,Object> dic=new Dictionary<String, Object>();
				dic.Add(StringPool.GetString(1364032), _TypeVA.ToString());
				dic.Add(StringPool.GetString(1364051), _Period);
				dic.Add(StringPool.GetString(1364074), _MultiSoc);
				dic.Add(StringPool.GetString(1364101), this.Text);
				dic.Add(StringPool.GetString(1364126), _File);
				// Each company column becomes a parameter named after its column name minus the
				// first four characters, which assumes every name is longer than four characters.
				foreach(DataColumn col in _DsDb.Tables[4].Columns) {
					dic.Add(StringPool.GetString(1364151)+MercatorApi.Api.Proper(col.ColumnName.Substring(4)),_DsDb.Tables[4].Rows[0][col]);
				}
				return dic;
			}
		}

		/// <summary>
		/// Identifies this form to the reporting code as the IstatData standard report.
		/// </summary>
		public StandardPrintableFormEnum StandardPrintableFormType {
			get { return StandardPrintableFormEnum.IstatData; }
		}

		/// <summary>
		/// Passes this form and the chosen mode to ReportingStatic for printing.
		/// </summary>
		public void PrintPrev(PrintPrevEnum PrintMode) {
			ReportingStatic.RunStandardReportFromForm(this, PrintMode);
		}

		/// <summary>
		/// Opens the editor for one flow. The steps run in a fixed order: format forcing, option
		/// check, draft folder creation, optional company choice, month prompt, open-form check,
		/// auxiliary query, draft or fresh query, and draft write. Any failure or cancel returns
		/// without a form; otherwise the form is shown non-modally.
		/// </summary>
		public static void ShowStatic(IstatDataForm.IntrastatEnum type_va) {
			// Only the Itx format is allowed when the own-country parameter differs or the version
			// is below 850, so the XML formats are forced off before anything else reads the
			// format.
			if(Globals.ParamsMap[StringPool.GetString(249840)]!=StringPool.GetString(249857) || Globals.VersionNumber < 850) {
				Globals.IstatFormatValue=IstatFormatEnum.Itx;
			}
			// The option named by the pool string must be in Globals.OptionsValue, and the message
			// names the missing option.
			if(!Globals.OptionsValue.Contains(StringPool.GetString(32914))) {
				Dialogs.Stop(String.Format(_Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1364158),
					StringPool.GetString(1364203),
					StringPool.GetString(1364254)
				),StringPool.GetString(32914)));
				return;
			}
			
			// The draft folder under Globals.RepDataValue is created only when the Params entry
			// does not select the other location; a creation error shows the folder and the
			// exception message.
			if(!Globals.ParamsMap.ContainsKey(StringPool.GetString(1361447)) || Globals.Params[StringPool.GetString(1361447)]!=StringPool.GetString(139437)) {
				if(!Directory.Exists(Globals.RepDataValue + StringPool.GetString(1364303))) {
					try {
						DirectoryInfo result=Directory.CreateDirectory(Globals.RepDataValue + StringPool.GetString(1364303));
					}
					catch(Exception e) {
						Dialogs.Stop(StringPool.GetString(1364314) + Globals.RepDataValue + StringPool.GetString(1364351) + e.Message);
						return;
					}
				}
			}

			string multiSoc="";
			// With Globals.FlagSixtyOne set, a company must be chosen in the dialog, and a null
			// answer ends the whole call.
			if(Globals.FlagSixtyOne) {
				RennoRio._Dialogs.DialogAskComboRet retMultiDossier = Dialogs.AskComptaMultiDossier(true);
				if(retMultiDossier==null)  return;
				multiSoc=retMultiDossier.Id;
			}

			DateTime calc_date = System.DateTime.Today;
			int mois=calc_date.Month-1;
			calc_date = DateTime.Today;
			int annee = calc_date.Year;
			if (mois <= 0) {
				// Previous month as the default period: in January, Month-1 gives 0, so it wraps
				// to 12 of the previous year (e.g. 1/2024 becomes 12/2023).
				mois += 12;
				annee -=1;
			}

			// A null answer from AskMonthYear ends the call; otherwise the returned text becomes
			// the form's Period and part of the draft name.
			string mysRet =
				Dialogs.AskMonthYear(
					_Divers.Iif_langue(Globals.Langue,
						StringPool.GetString(1364370),
						StringPool.GetString(1364437),
						StringPool.GetString(1364500)
					),
					mois.ToString().PadLeft(2)+StringPool.GetString(10948)+annee.ToString()
				);

			if (mysRet == null)	return;

			//Look if opened
			foreach(Form f in Application.OpenForms) {
				if(f is IstatDataForm) {
					IstatDataForm idf=(IstatDataForm)f;
					if(idf.Period==mysRet && idf.TypeVA==type_va && idf.MultiSoc==multiSoc) {
						f.Activate();
						return;
					}
				}
			}
			
			// The auxiliary query is formatted with the lower-case language and filtered by the
			// company id.
			string sql=
				String.Format(StringPool.GetString(1364569),
					Globals.Langue.ToString().ToLower()
				);
			DataSet ds_aux=Api.Zselect(Globals.RepDataValue, sql
				,	new MercatorSqlParam(StringPool.GetString(1365073),multiSoc,System.Data.SqlDbType.VarChar)
			);
			// An empty first table stops with a message before any draft or query is touched.
			if (ds_aux.Tables[0].Rows.Count == 0) {
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1365092),
					StringPool.GetString(1365167),
					StringPool.GetString(1365250)
				));
				return;
			}
			
			Api.TrimEndDataSet(ds_aux);
			// The XML text in the first row is parsed into ds_paradoxa, whose first row later also
			// supplies query placeholder values and a query parameter.
			DataSet ds_paradoxa= Api.DataSetFromXmlString(ds_aux.Tables[0].Rows[0][StringPool.GetString(1450)].ToString());
			if(ds_paradoxa==null) return;
			Api.TrimEndDataSet(ds_paradoxa);

			// The first result table is replaced by the table parsed from its own XML column, so
			// after this step the lookup tables used by the grid combos start at index 0 and the
			// company row sits at index 4.
			ds_aux.Tables.RemoveAt(0);
			ds_aux.Tables.Add(ds_paradoxa.Tables[0].Copy());

			bool bSaveFile=true;

			// Draft path without extension: folder, company id, flow name and the period as year
			// then month. Example: no company, Dispatches and '03/2024' give the folder followed
			// by 'Dispatches202403'.
			string withoutExt;
			if(Globals.ParamsMap.ContainsKey(StringPool.GetString(1361447)) && Globals.Params[StringPool.GetString(1361447)]==StringPool.GetString(139437)) {
				withoutExt = StringPool.GetString(1361468)+multiSoc+type_va.ToString()+Api.Right(mysRet,4)+Api.Left(mysRet,2);
			}
			else {
				withoutExt = Globals.RepDataValue + StringPool.GetString(1361499)+multiSoc+type_va.ToString()+Api.Right(mysRet,4)+Api.Left(mysRet,2);
			}
			DataTable dt_data=null;
			// A saved draft for the same company, flow and period takes precedence over the query
			// when the user accepts it; bSaveFile stays true for the dbf path, so that data is
			// re-saved as XML.
			if (Api.FileExists(withoutExt+StringPool.GetString(142946)) || Api.FileExists(withoutExt+StringPool.GetString(361271))) {
				if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
					StringPool.GetString(1365341),
					StringPool.GetString(1365404),
					StringPool.GetString(1365453)
				))) {
					IstatFormatEnum backupFormat=IstatFormatEnum.Itx;
					if (Api.FileExists(withoutExt + StringPool.GetString(361271))) {
						DataSet ds_Xml=Api.DataSetFromXmlFile(withoutExt + StringPool.GetString(361271));
						// A file that cannot be read, or one with no table, ends the call without
						// a message.
						if(ds_Xml==null) return;
						if(ds_Xml.Tables.Count<1) return;
						dt_data = ds_Xml.Tables[0];
						// An XML draft is used as it is and is not written back, since it already
						// is the draft.
						bSaveFile=false;
						// The second table holds the format the draft was saved with; a draft
						// without it is treated as Itx, and a draft in any other format than the
						// current one is refused, because its columns would not match the grid.
						if(ds_Xml.Tables.Count==2) {
							if(ds_Xml.Tables[1].Rows.Count==1) {
								backupFormat=(IstatFormatEnum)ds_Xml.Tables[1].Rows[0][0];
							}
						}
						if(backupFormat!=Globals.IstatFormatValue) {
							Dialogs.Stop(String.Format(_Divers.Iif_langue(Globals.Langue,
									StringPool.GetString(1365526),
									StringPool.GetString(1365708),
									StringPool.GetString(1365916)
								),backupFormat,Globals.IstatFormatValue));
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
									StringPool.GetString(15654),
									StringPool.GetString(15703),
									StringPool.GetString(15758)
								));
							return;
						}
					} else {
						// This path expects a dbf without the label column, since Columns.Add
						// throws for an existing name; each label is looked up by code and
						// trimmed, and backupFormat stays Itx here.
						dt_data = Api.DataTableFromDbf(withoutExt + StringPool.GetString(142946));
						if (dt_data == null) return;
						Api.TrimEndDataTable(dt_data);
						DataColumn col_achat_lib = dt_data.Columns.Add(StringPool.GetString(71970), typeof(string));
						foreach(DataRow row in dt_data.Rows) {
							row[StringPool.GetString(71970)]= MercatorController.xFunctions.xLookUpString(StringPool.GetString(1366110), StringPool.GetString(716895)
								,row[StringPool.GetString(1360388)], StringPool.GetString(114952) + Globals.Langue.ToString()
							).TrimEnd();
						}
					}
					// Drafts saved without the unit column get one filled with empty strings,
					// because the grid and the file writer both read that column.
					if(!dt_data.Columns.Contains(StringPool.GetString(1360514))) {
						dt_data.Columns.Add(StringPool.GetString(1360514), typeof(string));
						foreach(DataRow row in dt_data.Rows) {
							row[StringPool.GetString(1360514)]="";
						}
					}
					// Each format has its own set of required columns, and a draft missing any of
					// them is refused with the format name. The Itx set adds colAct to the
					// XmlStandard set, and XmlExtended adds colDer on top of that.
					if (backupFormat==IstatFormatEnum.XmlStandard) {
						if(!dt_data.Columns.Contains(StringPool.GetString(33242))
							|| !dt_data.Columns.Contains(StringPool.GetString(249825))
							|| !dt_data.Columns.Contains(StringPool.GetString(1360388))
							|| !dt_data.Columns.Contains(StringPool.GetString(539))
							|| !dt_data.Columns.Contains(StringPool.GetString(1360401))
							|| !dt_data.Columns.Contains(StringPool.GetString(1450))
							|| !dt_data.Columns.Contains(StringPool.GetString(33131))
						) {
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
								StringPool.GetString(525641),
								StringPool.GetString(525684),
								StringPool.GetString(15891)
							)+ StringPool.GetString(5503)+backupFormat.ToString());
							return;
						}
					}
					if (backupFormat==IstatFormatEnum.XmlExtended) {
						if(!dt_data.Columns.Contains(StringPool.GetString(33242))
							|| !dt_data.Columns.Contains(StringPool.GetString(249825))
							|| !dt_data.Columns.Contains(StringPool.GetString(33231))
							|| !dt_data.Columns.Contains(StringPool.GetString(1360388))
							|| !dt_data.Columns.Contains(StringPool.GetString(539))
							|| !dt_data.Columns.Contains(StringPool.GetString(1360401))
							|| !dt_data.Columns.Contains(StringPool.GetString(1450))
							|| !dt_data.Columns.Contains(StringPool.GetString(33131))
							|| !dt_data.Columns.Contains(StringPool.GetString(33287))
						) {
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
								StringPool.GetString(525641),
								StringPool.GetString(525684),
								StringPool.GetString(15891)
							)+ StringPool.GetString(5503)+backupFormat.ToString());
							return;
						}
					}
					if (backupFormat==IstatFormatEnum.Itx) {
						if(!dt_data.Columns.Contains(StringPool.GetString(33242))
							|| !dt_data.Columns.Contains(StringPool.GetString(249825))
							|| !dt_data.Columns.Contains(StringPool.GetString(33231))
							|| !dt_data.Columns.Contains(StringPool.GetString(1360388))
							|| !dt_data.Columns.Contains(StringPool.GetString(539))
							|| !dt_data.Columns.Contains(StringPool.GetString(1360401))
							|| !dt_data.Columns.Contains(StringPool.GetString(1450))
							|| !dt_data.Columns.Contains(StringPool.GetString(33131))
						) {
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
								StringPool.GetString(525641),
								StringPool.GetString(525684),
								StringPool.GetString(15891)
							)+ StringPool.GetString(5503)+backupFormat.ToString());
							return;
						}
					}
				}
			}

			if (dt_data == null) {
				// No draft was used, so the rows come from the query builder for this flow.
				sql = type_va == IstatDataForm.IntrastatEnum.Dispatches ? BuildDispatchesQuery(multiSoc) : BuildArrivalsQuery(multiSoc);

				if(type_va == IstatDataForm.IntrastatEnum.Dispatches) {
					// A non-empty value from the parameter row replaces the placeholder in the
					// predefined query, and separate values are kept for dispatches and arrivals.
					if(ds_paradoxa.Tables[0].Rows[0][StringPool.GetString(1366133)].ToString()!="")
						sql = sql.Replace(StringPool.GetString(1366158),ds_paradoxa.Tables[0].Rows[0][StringPool.GetString(1366133)].ToString());
				} else {
					if(ds_paradoxa.Tables[0].Rows[0][StringPool.GetString(1366179)].ToString()!="")
						sql = sql.Replace(StringPool.GetString(1366158),ds_paradoxa.Tables[0].Rows[0][StringPool.GetString(1366179)].ToString());
				}

				// Three parameters: the chosen period, a value from the parameter row of
				// ds_paradoxa, and a Params entry read with the same key as the ParamsMap test.
				DataSet ds_dp =
					Api.Zselect(Globals.RepDataValue,
						sql,
						new MercatorSqlParam(StringPool.GetString(1366204), mysRet,System.Data.SqlDbType.Char)
						,new MercatorSqlParam(StringPool.GetString(1366215), ds_paradoxa.Tables[0].Rows[0][StringPool.GetString(1366234)])
						,new MercatorSqlParam(StringPool.GetString(442981),Globals.Params[StringPool.GetString(249840)],System.Data.SqlDbType.Char)
					);
				if (ds_dp == null) return;
				dt_data = ds_dp.Tables[0];

				// Values are trimmed before the weight filter runs.
				MercatorApi.Api.TrimDataTable(dt_data);

				// Lines whose weight rounds to zero at two decimals are dropped; they are
				// collected first because removing rows while enumerating the table would throw.
				List<DataRow> lTodel=new List<DataRow>();
				foreach(DataRow drX in dt_data.Rows) {
					// Example: a weight of 0.004 rounds to 0.00 and is dropped, while 0.01 stays.
					if(Math.Round(Convert.ToDouble(drX[StringPool.GetString(1450)]),2)==0.0) lTodel.Add(drX);
				}
				foreach(DataRow drToDel in lTodel) {
					dt_data.Rows.Remove(drToDel);
				}
			}

			// The fresh data is written to the draft file before the form opens, so the form
			// always has a file to save back to and to report on.
			if (bSaveFile) {
				try {
					SaveDataGridViewInFile(dt_data, withoutExt + StringPool.GetString(361271));
				} catch(Exception e) {
					Dialogs.Stop(e.Message);
					return;
				}
				if (!Api.FileExists(withoutExt + StringPool.GetString(361271))) {
					Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
						StringPool.GetString(1366251),
						StringPool.GetString(1366308),
						StringPool.GetString(1366367))
					,withoutExt + StringPool.GetString(361271)));
					return;
				}
			}

			// The form gets the draft path with its extension, so its save button rewrites the
			// same file that ShowStatic has just written or loaded.
			IstatDataForm nwf=new IstatDataForm(type_va, mysRet, multiSoc, dt_data, ds_aux, withoutExt + StringPool.GetString(361271));
			nwf.Show(Globals.ScreenWindow);
		}

		//Predefined queries used when no saved data is available
		private static string BuildDispatchesQuery(string multiSoc) {
			string sql = "";
			string lang = Globals.Langue.ToString().ToLower();
			bool hasMultiSoc = !string.IsNullOrEmpty(multiSoc);
			if(Globals.ApplicationKind != MercatorAppl.MCOMPTA) {
				SigBase sigFact=_SigsStatic.SigByModule(_SigEnum.STOCK);
				// Each table piece is chosen by whether the STOCK signature's FieldList contains a
				// given key, with a shared fallback piece otherwise.
				string matTable = sigFact.FieldList.ContainsKey(StringPool.GetString(1366422)) ? StringPool.GetString(1366441) : StringPool.GetString(81429);
				string cpmsTable = sigFact.FieldList.ContainsKey(StringPool.GetString(1366472)) ? StringPool.GetString(1366491) : StringPool.GetString(81429);
				sql = StringPool.GetString(1366522) + matTable + StringPool.GetString(1366828) + lang + StringPool.GetString(1367006)
					+ (hasMultiSoc ? StringPool.GetString(1367644) : "") + StringPool.GetString(1367757)
					+ (hasMultiSoc ? StringPool.GetString(1368117) + MercatorApi.Api.UnquoteSql(multiSoc) + StringPool.GetString(1368162) : "")
					+ StringPool.GetString(1368169) + lang;
				if(Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD) {
					sql += StringPool.GetString(1368351) + cpmsTable + StringPool.GetString(1368687) + lang + StringPool.GetString(1368867)
						+ (hasMultiSoc ? StringPool.GetString(1369505) : "") + StringPool.GetString(1369618)
						+ (hasMultiSoc ? StringPool.GetString(1368117) + MercatorApi.Api.UnquoteSql(multiSoc) + StringPool.GetString(1368162) : "")
						+ StringPool.GetString(1369976) + lang;
				}
			}
			if(Globals.MercatorComptaAvailable) {
				if(sql != "") {
					sql += StringPool.GetString(1370158);
				}
				sql += StringPool.GetString(1370185) + lang + StringPool.GetString(1370699) + lang;
			}
			// A closing piece specific to dispatches ends the text before FinalizeQuery runs.
			sql += StringPool.GetString(1372051);
			
			return FinalizeQuery(sql);
		}

		/// <summary>
		/// Mirrors the dispatch builder with the two table pieces swapped: the first part uses
		/// cpmsTable and the MFACT and MFD part uses matTable, with arrival-specific middle and
		/// closing pieces.
		/// </summary>
		private static string BuildArrivalsQuery(string multiSoc) {
			string sql="";
			string lang = Globals.Langue.ToString().ToLower();
			bool hasMultiSoc = !string.IsNullOrEmpty(multiSoc);
			if(Globals.ApplicationKind != MercatorAppl.MCOMPTA) {
				SigBase sigFact=_SigsStatic.SigByModule(_SigEnum.STOCK);
				string matTable = sigFact.FieldList.ContainsKey(StringPool.GetString(1366422)) ? StringPool.GetString(1366441) : StringPool.GetString(81429);
				string cpmsTable = sigFact.FieldList.ContainsKey(StringPool.GetString(1366472)) ? StringPool.GetString(1366491) : StringPool.GetString(81429);
				sql = StringPool.GetString(1372504) + cpmsTable + StringPool.GetString(1368687) + lang + StringPool.GetString(1367006)
					+ (hasMultiSoc ? StringPool.GetString(1367644) : "") + StringPool.GetString(1372814)
					+ (hasMultiSoc ? StringPool.GetString(1368117) + MercatorApi.Api.UnquoteSql(multiSoc) + StringPool.GetString(1368162) : "")
					+ StringPool.GetString(1368169) + lang;
				if(Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD) {
					sql += StringPool.GetString(1373172) + matTable + StringPool.GetString(1366828) + lang + StringPool.GetString(1368867)
						+ (hasMultiSoc ? StringPool.GetString(1369505) : "") + StringPool.GetString(1373504)
						+ (hasMultiSoc ? StringPool.GetString(1368117) + MercatorApi.Api.UnquoteSql(multiSoc) + StringPool.GetString(1368162) : "")
						+ StringPool.GetString(1369976) + lang;
				}
			}
			if(Globals.MercatorComptaAvailable) {
				if(sql != "") {
					sql += StringPool.GetString(1370158);
				}
				sql += StringPool.GetString(1370185) + lang + StringPool.GetString(1373864) + lang;
			}
			sql += StringPool.GetString(1375216);
			
			return FinalizeQuery(sql);
		}

		/// <summary>
		/// Applies the format-dependent placeholder replacements, then lets a loaded customizer
		/// rewrite the final SQL, so a customizer always sees the query after those replacements.
		/// </summary>
		private static string FinalizeQuery(string sql) {
			bool ownCountry = Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857);
			// Standard XML drops these placeholders, while extended XML substitutes extra column
			// text; other formats leave them to the query as written.
			if(ownCountry && Globals.IstatFormatValue == IstatFormatEnum.XmlStandard) {
				sql = sql.Replace(StringPool.GetString(1372108), "").Replace(StringPool.GetString(1372121), "").Replace(StringPool.GetString(1372156), "").Replace(StringPool.GetString(1372185), "");
			} else if(ownCountry && Globals.IstatFormatValue == IstatFormatEnum.XmlExtended) {
				sql = sql.Replace(StringPool.GetString(1372108), StringPool.GetString(1372236)).Replace(StringPool.GetString(1372121), StringPool.GetString(1372265)).Replace(StringPool.GetString(1372156), StringPool.GetString(1372338)).Replace(StringPool.GetString(1372185), StringPool.GetString(1372399));
			}
			if(Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater) {
				sql = (Globals.MainInstance.Customizer as IStringUpdater).StringUpdate(sql);
			}
			return sql;
		}

		/// <summary>
		/// Joins fixed pool pieces with language-chosen texts through the four-text overload of
		/// Iif_langue. Load splits the result back into value and text pairs for colDer, so the
		/// delimiter pieces and the item order must stay in step with that loop.
		/// </summary>
		internal static string BuildInstructionsText() {
			return StringPool.GetString(1375273)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1375302), StringPool.GetString(1375349), StringPool.GetString(1375406), StringPool.GetString(1375457))
				+ StringPool.GetString(1375494)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1375561), StringPool.GetString(1375636), StringPool.GetString(1375703), StringPool.GetString(1375780))
				+ StringPool.GetString(1375839)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1375906), StringPool.GetString(1376021), StringPool.GetString(1376132), StringPool.GetString(1376274))
				+ StringPool.GetString(1376410)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1376477), StringPool.GetString(1376568), StringPool.GetString(1376651), StringPool.GetString(1376748))
				+ StringPool.GetString(1376859)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1376926), StringPool.GetString(1376981), StringPool.GetString(1377036), StringPool.GetString(1377085))
				+ StringPool.GetString(1377130)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1377197), StringPool.GetString(1377242), StringPool.GetString(1377291), StringPool.GetString(1377336))
				+ StringPool.GetString(1377387)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1377454), StringPool.GetString(1377503), StringPool.GetString(1377554), StringPool.GetString(1377615))
				+ StringPool.GetString(1377672)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1377739), StringPool.GetString(1377766), StringPool.GetString(1377795), StringPool.GetString(1377828))
				+ StringPool.GetString(1377859)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1377926), StringPool.GetString(1377983), StringPool.GetString(1378034), StringPool.GetString(1378089))
				+ StringPool.GetString(1378150)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1378217), StringPool.GetString(1378264), StringPool.GetString(1378301), StringPool.GetString(1378356))
				+ StringPool.GetString(1378407)
				+ _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1378474), StringPool.GetString(1378511), StringPool.GetString(1378550), StringPool.GetString(1378591))
				+ StringPool.GetString(1378630);
		}

		/// <summary>
		/// Releases the designer container before the base form disposes itself.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a 58-pixel button bar docked at the bottom with four buttons, and a
		/// grid filling the rest. buttonX3 opens the export and mail items and buttonX4 the remove,
		/// insert, add and clear items; only buttonX1 and buttonX2 react to a plain click. Load,
		/// FormClosing and FormClosed are wired here, while the title set here is replaced by the
		/// constructor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IstatDataForm));
			this.busseBarPro1 = new RennoRio.BoutonsPro.BleuPro();
			this.buttonX1 = new RennoRio.BoutonsPro.ButtonXPro();
			this.buttonX2 = new RennoRio.BoutonsPro.ButtonXPro();
			this.buttonX3 = new RennoRio.BoutonsPro.ButtonXPro();
			this.buttonItemPro3 = new RennoRio.BoutonsPro.ButtonItemPro();
			this.buttonItemPro4 = new RennoRio.BoutonsPro.ButtonItemPro();
			this.buttonX4 = new RennoRio.BoutonsPro.ButtonXPro();
			this.buttonItemPro1 = new RennoRio.BoutonsPro.ButtonItemPro();
			this.buttonItemPro2 = new RennoRio.BoutonsPro.ButtonItemPro();
			this.buttonItemPro5 = new RennoRio.BoutonsPro.ButtonItemPro();
			this.buttonItemPro6 = new RennoRio.BoutonsPro.ButtonItemPro();
			this.dataGridViewXPro1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
			this.busseBarPro1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).BeginInit();
			this.SuspendLayout();
			// 
			// busseBarPro1
			// 
			this.busseBarPro1.Controls.Add(this.buttonX1);
			this.busseBarPro1.Controls.Add(this.buttonX2);
			this.busseBarPro1.Controls.Add(this.buttonX3);
			this.busseBarPro1.Controls.Add(this.buttonX4);
			this.busseBarPro1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.busseBarPro1.Location = new System.Drawing.Point(0, 435);
			this.busseBarPro1.MaximumSize = new System.Drawing.Size(0, 0);
			this.busseBarPro1.MinimumSize = new System.Drawing.Size(0, 0);
			this.busseBarPro1.Name = StringPool.GetString(352758);
			this.busseBarPro1.PrefUserName = null;
			this.busseBarPro1.Size = new System.Drawing.Size(710, 58);
			this.busseBarPro1.TabIndex = 2;
			// 
			// buttonX1
			// 
			this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonX1.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonX1.Image = Resources2.saveclose32;
			this.buttonX1.Location = new System.Drawing.Point(463, 5);
			this.buttonX1.Name = StringPool.GetString(352775);
			this.buttonX1.Size = new System.Drawing.Size(120, 48);
			this.buttonX1.SubItemsExpandWidth = 16;
			this.buttonX1.TabIndex = 3;
			this.buttonX1.Text = StringPool.GetString(352808);
			this.buttonX1.TextE = StringPool.GetString(352831);
			this.buttonX1.TextN = StringPool.GetString(352840);
			this.buttonX1.Click += new System.EventHandler(this.buttonX1_Click);
			// 
			// buttonX2
			// 
			this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonX2.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonX2.Image = Resources2.cancelclose32;
			this.buttonX2.Location = new System.Drawing.Point(335, 5);
			this.buttonX2.Name = StringPool.GetString(352855);
			this.buttonX2.Size = new System.Drawing.Size(120, 48);
			this.buttonX2.SubItemsExpandWidth = 16;
			this.buttonX2.TabIndex = 2;
			this.buttonX2.Text = StringPool.GetString(8831);
			this.buttonX2.TextE = StringPool.GetString(22144);
			this.buttonX2.TextN = StringPool.GetString(352888);
			this.buttonX2.Click += new System.EventHandler(this.buttonX2_Click);
			// 
			// buttonX3
			// 
			this.buttonX3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonX3.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonX3.Image = Resources2.save32;
			this.buttonX3.Location = new System.Drawing.Point(143, 5);
			this.buttonX3.Name = StringPool.GetString(1378699);
			this.buttonX3.Size = new System.Drawing.Size(120, 48);
			this.buttonX3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.buttonItemPro3,
				this.buttonItemPro4});
			this.buttonX3.SubItemsExpandWidth = 16;
			this.buttonX3.TabIndex = 1;
			this.buttonX3.Text = StringPool.GetString(1378728);
			this.buttonX3.TextE = StringPool.GetString(1154585);
			this.buttonX3.TextN = StringPool.GetString(1154620);
			// 
			// buttonItemPro3
			// 
			this.buttonItemPro3.GlobalItem = false;
			this.buttonItemPro3.Image = Resources2.save16;
			this.buttonItemPro3.Image32 = Resources2.save32;
			this.buttonItemPro3.Name = StringPool.GetString(1378755);
			this.buttonItemPro3.Text = StringPool.GetString(1378728);
			this.buttonItemPro3.TextE = StringPool.GetString(1378784);
			this.buttonItemPro3.TextN = StringPool.GetString(1378807);
			this.buttonItemPro3.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.button3_Click);
			// 
			// buttonItemPro4
			// 
			this.buttonItemPro4.GlobalItem = false;
			this.buttonItemPro4.Image = Resources2.mail16;
			this.buttonItemPro4.Image32 = Resources2.mail32;
			this.buttonItemPro4.Name = StringPool.GetString(1378838);
			this.buttonItemPro4.Text = StringPool.GetString(1378867);
			this.buttonItemPro4.TextE = StringPool.GetString(1378898);
			this.buttonItemPro4.TextN = StringPool.GetString(1378917);
			this.buttonItemPro4.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.button2_Click);
			// 
			// buttonX4
			// 
			this.buttonX4.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonX4.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonX4.Image = Resources2.wrem32;
			this.buttonX4.Location = new System.Drawing.Point(14, 5);
			this.buttonX4.Name = StringPool.GetString(352907);
			this.buttonX4.Size = new System.Drawing.Size(120, 48);
			this.buttonX4.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.buttonItemPro1,
				this.buttonItemPro2,
				this.buttonItemPro5,
				this.buttonItemPro6});
			this.buttonX4.SubItemsExpandWidth = 16;
			this.buttonX4.TabIndex = 0;
			this.buttonX4.Text = StringPool.GetString(352940);
			this.buttonX4.TextE = StringPool.GetString(352971);
			this.buttonX4.TextN = StringPool.GetString(352988);
			// 
			// buttonItemPro1
			// 
			this.buttonItemPro1.GlobalItem = false;
			this.buttonItemPro1.Image = Resources2.wrem16;
			this.buttonItemPro1.Image32 = Resources2.wrem32;
			this.buttonItemPro1.Name = StringPool.GetString(353017);
			this.buttonItemPro1.Text = StringPool.GetString(352940);
			this.buttonItemPro1.TextE = StringPool.GetString(353062);
			this.buttonItemPro1.TextN = StringPool.GetString(353085);
			this.buttonItemPro1.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.RemoveRow);
			// 
			// buttonItemPro2
			// 
			this.buttonItemPro2.GlobalItem = false;
			this.buttonItemPro2.Image = Resources2.wins16;
			this.buttonItemPro2.Image32 = Resources2.wins32;
			this.buttonItemPro2.Name = StringPool.GetString(713720);
			this.buttonItemPro2.Text = StringPool.GetString(713765);
			this.buttonItemPro2.TextE = StringPool.GetString(713792);
			this.buttonItemPro2.TextN = StringPool.GetString(713815);
			this.buttonItemPro2.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.InsertRow);
			// 
			// buttonItemPro5
			// 
			this.buttonItemPro5.GlobalItem = false;
			this.buttonItemPro5.Image = Resources2.wadd16;
			this.buttonItemPro5.Image32 = Resources2.wadd32;
			this.buttonItemPro5.Name = StringPool.GetString(353114);
			this.buttonItemPro5.Text = StringPool.GetString(353153);
			this.buttonItemPro5.TextE = StringPool.GetString(352971);
			this.buttonItemPro5.TextN = StringPool.GetString(352988);
			this.buttonItemPro5.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.AddRow);
			// 
			// buttonItemPro6
			// 
			this.buttonItemPro6.GlobalItem = false;
			this.buttonItemPro6.Image = Resources2.wdel16;
			this.buttonItemPro6.Image32 = Resources2.wdel32;
			this.buttonItemPro6.Name = StringPool.GetString(880208);
			this.buttonItemPro6.Text = StringPool.GetString(876592);
			this.buttonItemPro6.TextE = StringPool.GetString(876647);
			this.buttonItemPro6.TextN = StringPool.GetString(876680);
			this.buttonItemPro6.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ClearRows);
			// 
			// dataGridViewXPro1
			// 
			this.dataGridViewXPro1.AllowUserToAddRows = false;
			this.dataGridViewXPro1.AllowUserToDeleteRows = false;
			this.dataGridViewXPro1.AllowUserToOrderColumns = true;
			this.dataGridViewXPro1.AutoEnterPressedIgnoredColumns = null;
			this.dataGridViewXPro1.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewXPro1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewXPro1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewXPro1.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewXPro1.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewXPro1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewXPro1.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
			this.dataGridViewXPro1.Location = new System.Drawing.Point(0, 0);
			this.dataGridViewXPro1.MultiSelect = false;
			this.dataGridViewXPro1.Name = StringPool.GetString(318929);
			this.dataGridViewXPro1.PrefUserName = null;
			this.dataGridViewXPro1.Size = new System.Drawing.Size(710, 435);
			this.dataGridViewXPro1.TabIndex = 3;
			// 
			// IstatDataForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(710, 493);
			this.Controls.Add(this.dataGridViewXPro1);
			this.Controls.Add(this.busseBarPro1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(9451))));
			this.Name = StringPool.GetString(1378952);
			this.Text = StringPool.GetString(1378979);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IstatForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.IstatForm_FormClosed);
			this.Load += new System.EventHandler(this.IstatForm_Load);
			this.busseBarPro1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewXPro1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
