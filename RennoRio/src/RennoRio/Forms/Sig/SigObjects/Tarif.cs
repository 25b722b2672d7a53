/*
 * Builds a grid of numeric inputs and combo boxes with one row per row of the first query table,
 * capped at 32 rows. Each control is named by a column prefix plus the row number and is created
 * only when the form's data source has a column of that name, so MakeDataBindings can bind each
 * control to the upper-cased column of the same name. OnAfterRead refreshes number formats from
 * the combo selections and, while the computed view is on, rebuilds that view from the new record.
 * The context menu switches between bound editing and a computed view, in which the first two
 * inputs of each row show their value reduced by the row's last input, taken as a percentage.
 * FilterPrepare unlocks every field; Filter then turns entered values into a filter string and
 * restores the read-only states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig;
using TimerOneShot = RennoRio._BaseClasses.TimerOneShot;


namespace RennoRio.Forms.Sig.SigObjects
{
	/// <summary>
	/// Hidden from the toolbox. It implements the movable-control and filter interfaces, and most
	/// of its state is per-row controls found again by name through Controls.
	/// </summary>
	[ToolboxItem(false)]
	public class Tarif : UserControl, IMovableControl, IMovableControlReadOnlyReadOnlyOri, IObjectFiltrable
	{
		public delegate void AfterReadHandler(object sender, EventArgs e);

		public delegate void AfterWriteHandler(object sender, EventArgs e);

		public delegate void BeforeWriteHandler(object sender, EventArgs e);

		/// <summary>
		/// Backs Form. The setter keeps only the first non-null value, so the control stays tied to
		/// the form it was first given.
		/// </summary>
		private RennoRio.MovableControls.Interfaces.IFormForMovableControls formTorlevik;

		private bool useBeforeAfterWriteDefaultRule;

		internal bool afterDone;

		private List<MovableExpression> myExpressionsToRefresh;

		private bool readonly_V;

		private bool readonly_VOri;

		private int niveau2Ori;

		private string dept2Ori = "";

		private bool execScript;

		private AfterReadHandler AfterReadEvent;

		private BeforeWriteHandler BeforeWriteEvent;

		private AfterWriteHandler AfterWriteEvent;

		private bool notFirstPaint;

		/// <summary>
		/// Holds the value of column 68565 for each grid row, indexed by row number minus one. It
		/// has 32 slots to match the row cap, and a slot stays 0 when its row was skipped. Filter
		/// reads it to restore read-only states.
		/// </summary>
		private int[] niveaux = new int[32];

		/// <summary>
		/// First table of the constructor's query: one grid row per data row, in row order.
		/// </summary>
		private DataTable dtNumbers;

		/// <summary>
		/// Second table of the constructor's query. Each combo box gets its own copy as a list
		/// source, and UpdateDisplayFormat looks up the selected entry here to find a decimal
		/// count.
		/// </summary>
		private DataTable dtTva;

		/// <summary>
		/// True while the computed view is on. In that view the first two inputs are unbound and
		/// read-only, and the percentage inputs are hidden.
		/// </summary>
		private bool showDecomposition;

		/// <summary>
		/// Update mode stored by MakeDataBindings so that ToggleDecomposition can rebind with the
		/// same mode.
		/// </summary>
		private DataSourceUpdateMode updateMode;

		private IContainer components;

		private RennoRio._BaseClasses.LabelX lEhtDisplay;

		private RennoRio._BaseClasses.LabelX lRefHt;

		private RennoRio._BaseClasses.LabelX lTaux;

		private RennoRio._BaseClasses.LabelX lTc;

		private RennoRio._BaseClasses.LabelX lTtc;

		/// <summary>
		/// Once set to a non-null form, later assignments are ignored.
		/// </summary>
		public RennoRio.MovableControls.Interfaces.IFormForMovableControls Form
		{
			get
			{
				return formTorlevik;
			}
			set
			{
				if (formTorlevik == null)
				{
					formTorlevik = value;
				}
			}
		}

		public bool UserMode
		{
			get
			{
				return useBeforeAfterWriteDefaultRule;
			}
			set
			{
				useBeforeAfterWriteDefaultRule = value;
			}
		}

		public bool AfterDone
		{
			get
			{
				return afterDone;
			}
			set
			{
				afterDone = value;
			}
		}

		public List<MovableExpression> ExpressionsToRefresh
		{
			get
			{
				return myExpressionsToRefresh;
			}
			set
			{
				myExpressionsToRefresh = value;
			}
		}

		[DefaultValue(typeof(bool), "False")]
		public bool ReadOnly
		{
			get
			{
				return readonly_V;
			}
			set
			{
				readonly_V = value;
			}
		}

		public bool ReadOnlyOri
		{
			get
			{
				return readonly_VOri;
			}
			set
			{
				readonly_VOri = value;
			}
		}

		public int Niveau2Ori
		{
			get
			{
				return niveau2Ori;
			}
			set
			{
				niveau2Ori = value;
			}
		}

		public string Dept2Ori
		{
			get
			{
				return dept2Ori;
			}
			set
			{
				dept2Ori = value;
			}
		}

		public bool ExecScript
		{
			get
			{
				return execScript;
			}
			set
			{
				execScript = value;
			}
		}

		[Category("Torlevik")]
		[Browsable(true)]
		[Description("After reading current record value")]
		public event AfterReadHandler AfterRead
		{
			// Lock-free subscription: it reads the delegate, combines in the new handler and swaps
			// it in with CompareExchange. If another thread changed the field in between, it
			// retries with the fresh value, so no handler is lost. The remove accessor and the
			// other two events use the same loop.
			add
			{
				AfterReadHandler afterReadHandler = AfterReadEvent;
				AfterReadHandler afterReadHandler2;
				do
				{
					afterReadHandler2 = afterReadHandler;
					AfterReadHandler value2 = (AfterReadHandler)Delegate.Combine(afterReadHandler2, value);
					afterReadHandler = Interlocked.CompareExchange(ref AfterReadEvent, value2, afterReadHandler2);
				}
				while (afterReadHandler != afterReadHandler2);
			}
			// Same retry loop as add, using Delegate.Remove. Removing a handler that is not
			// subscribed leaves the list unchanged.
			remove
			{
				AfterReadHandler afterReadHandler = AfterReadEvent;
				AfterReadHandler afterReadHandler2;
				do
				{
					afterReadHandler2 = afterReadHandler;
					AfterReadHandler value2 = (AfterReadHandler)Delegate.Remove(afterReadHandler2, value);
					afterReadHandler = Interlocked.CompareExchange(ref AfterReadEvent, value2, afterReadHandler2);
				}
				while (afterReadHandler != afterReadHandler2);
			}
		}

		/// <summary>
		/// Formats are refreshed first because a newly read record may carry different combo
		/// values, and so different decimal counts.
		/// </summary>
		public virtual void OnAfterRead(EventArgs e)
		{
			RefreshDisplayFormats();
			// In the computed view the inputs are unbound and show stale numbers. The first toggle
			// rebinds them to the new record, and the second recomputes the view from it, so the
			// view stays on and shows current values.
			if (showDecomposition)
			{
				ToggleDecomposition(null, null);
				ToggleDecomposition(null, null);
			}
			if (AfterReadEvent != null)
			{
				AfterReadEvent(this, e);
			}
		}

		[Browsable(true)]
		[Category("Torlevik")]
		[Description("Before writing current record value")]
		public event BeforeWriteHandler BeforeWrite
		{
			add
			{
				BeforeWriteHandler beforeWriteHandler = BeforeWriteEvent;
				BeforeWriteHandler beforeWriteHandler2;
				do
				{
					beforeWriteHandler2 = beforeWriteHandler;
					BeforeWriteHandler value2 = (BeforeWriteHandler)Delegate.Combine(beforeWriteHandler2, value);
					beforeWriteHandler = Interlocked.CompareExchange(ref BeforeWriteEvent, value2, beforeWriteHandler2);
				}
				while (beforeWriteHandler != beforeWriteHandler2);
			}
			remove
			{
				BeforeWriteHandler beforeWriteHandler = BeforeWriteEvent;
				BeforeWriteHandler beforeWriteHandler2;
				do
				{
					beforeWriteHandler2 = beforeWriteHandler;
					BeforeWriteHandler value2 = (BeforeWriteHandler)Delegate.Remove(beforeWriteHandler2, value);
					beforeWriteHandler = Interlocked.CompareExchange(ref BeforeWriteEvent, value2, beforeWriteHandler2);
				}
				while (beforeWriteHandler != beforeWriteHandler2);
			}
		}

		/// <summary>
		/// Raises BeforeWrite only. Nothing in this class calls it, so the owning form decides when
		/// a write happens.
		/// </summary>
		public virtual void OnBeforeWrite(EventArgs e)
		{
			if (BeforeWriteEvent != null)
			{
				BeforeWriteEvent(this, e);
			}
		}

		[Browsable(true)]
		[Category("Torlevik")]
		[Description("After writing current record value")]
		public event AfterWriteHandler AfterWrite
		{
			add
			{
				AfterWriteHandler afterWriteHandler = AfterWriteEvent;
				AfterWriteHandler afterWriteHandler2;
				do
				{
					afterWriteHandler2 = afterWriteHandler;
					AfterWriteHandler value2 = (AfterWriteHandler)Delegate.Combine(afterWriteHandler2, value);
					afterWriteHandler = Interlocked.CompareExchange(ref AfterWriteEvent, value2, afterWriteHandler2);
				}
				while (afterWriteHandler != afterWriteHandler2);
			}
			remove
			{
				AfterWriteHandler afterWriteHandler = AfterWriteEvent;
				AfterWriteHandler afterWriteHandler2;
				do
				{
					afterWriteHandler2 = afterWriteHandler;
					AfterWriteHandler value2 = (AfterWriteHandler)Delegate.Remove(afterWriteHandler2, value);
					afterWriteHandler = Interlocked.CompareExchange(ref AfterWriteEvent, value2, afterWriteHandler2);
				}
				while (afterWriteHandler != afterWriteHandler2);
			}
		}

		public virtual void OnAfterWrite(EventArgs e)
		{
			if (AfterWriteEvent != null)
			{
				AfterWriteEvent(this, e);
			}
		}

		/// <summary>
		/// Builds the header texts and the row controls from the query result. Data bindings are
		/// added later by MakeDataBindings, which must be called before the inputs show any record
		/// values.
		/// </summary>
		public Tarif()
		{
			InitializeComponent();
			AutoScroll = true;
			BackColor = Globals.FormBackColorValue;
			// The static form's data source decides which per-row columns exist, and so which
			// controls are created below.
			SigForm sigForm = (SigForm)MovableStatic.Form;
			// Iif_langue picks one of three pool strings by Globals.Langue. The texts set in
			// InitializeComponent are replaced here for each header label.
			lEhtDisplay.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1779362), StringTable.StringPool.GetString(1779393), StringTable.StringPool.GetString(1779324));
			lRefHt.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1779418), StringTable.StringPool.GetString(1779449), StringTable.StringPool.GetString(1779343));
			lTtc.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(880597), StringTable.StringPool.GetString(880614), StringTable.StringPool.GetString(880627));
			lTaux.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1779470), StringTable.StringPool.GetString(1779483), StringTable.StringPool.GetString(267499));
			string sql = StringTable.StringPool.GetString(1779498);
			DataSet dataSet = MercatorApi.Api.Zselect(MovableStatic.dbConn, sql);
			// With no result or fewer than two tables, the control keeps only its header labels:
			// no row controls, no context menu, and the data tables stay null.
			if (dataSet == null || dataSet.Tables.Count < 2)
			{
				return;
			}
			// The Api helper trims the ends of the dataset's strings before the tables are read.
			MercatorApi.Api.TrimEndDataSet(dataSet);
			dtNumbers = dataSet.Tables[0];
			dtTva = dataSet.Tables[1];
			// Set once any row gets an input of prefix 1779284. If none does, that column is
			// removed from the layout after the loop.
			bool flag = false;
			int num = 0;
			// num counts every data row, skipped or not, so a control's suffix is always its row
			// position. Skipped rows leave gaps in both the names and the vertical layout.
			foreach (DataRow dataRow in dtNumbers.Rows)
			{
				num++;
				// Rows past the 32nd are ignored, matching the size of niveaux and the 1..32 loops
				// elsewhere.
				if (num > 32)
				{
					break;
				}
				// A row whose value in the pool-named column exceeds the current user's value in
				// that same column gets no controls at all.
				if (Convert.ToInt32(dataRow[StringTable.StringPool.GetString(24437)]) > Convert.ToInt32(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]))
				{
					continue;
				}
				// Controls of this row are read-only when the user's value is below the row's
				// column 68565 value, or when ReadOnly is set.
				bool flag2 = Convert.ToInt32(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]) < Convert.ToInt32(dataRow[StringTable.StringPool.GetString(68565)]) || readonly_V;
				niveaux[num - 1] = Convert.ToInt32(dataRow[StringTable.StringPool.GetString(68565)]);
				LabelX labelX = new LabelX();
				labelX.BackgroundStyle.Class = "";
				labelX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				// Rows are 25 pixels apart, starting one row below the headers. For example, row 3
				// puts its label at y = 81 and its inputs at y = 80.
				labelX.Location = new Point(5, 6 + num * 25);
				// Row labels share the 1779301 prefix. AlignControlsToWidest relies on that prefix
				// to tell them apart from the other controls.
				labelX.Name = StringTable.StringPool.GetString(1779301) + num.ToString();
				labelX.Size = new Size(75, 23);
				labelX.TabIndex = 5 + (num - 1) * 5;
				labelX.Text = dataRow[StringTable.StringPool.GetString(17453)].ToString() + StringTable.StringPool.GetString(518576);
				labelX.TextAlignment = StringAlignment.Far;
				labelX.AutoSize = true;
				Controls.Add(labelX);
				// Each input is created only when the form's data source has a matching column, so
				// a row can have any subset of the five fields. The x positions 90, 175, 260, 330
				// and 400 line up with the header labels.
				if (sigForm.DataSource.Columns.Contains(StringTable.StringPool.GetString(1779197) + num.ToString()))
				{
					DoubleInputReadOnlyPro doubleInputReadOnlyPro = new DoubleInputReadOnlyPro();
					doubleInputReadOnlyPro.BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
					doubleInputReadOnlyPro.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
					doubleInputReadOnlyPro.Location = new Point(90, 5 + num * 25);
					doubleInputReadOnlyPro.Name = StringTable.StringPool.GetString(1779197) + num.ToString();
					doubleInputReadOnlyPro.Size = new Size(75, 20);
					doubleInputReadOnlyPro.TabIndex = 6 + (num - 1) * 5;
					doubleInputReadOnlyPro.ReadOnly = flag2;
					doubleInputReadOnlyPro.Increment = 0.0;
					Controls.Add(doubleInputReadOnlyPro);
				}
				if (sigForm.DataSource.Columns.Contains(StringTable.StringPool.GetString(1779214) + num.ToString()))
				{
					DoubleInputReadOnlyPro doubleInputReadOnlyPro = new DoubleInputReadOnlyPro();
					doubleInputReadOnlyPro.BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
					doubleInputReadOnlyPro.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
					doubleInputReadOnlyPro.Location = new Point(175, 5 + num * 25);
					doubleInputReadOnlyPro.Name = StringTable.StringPool.GetString(1779214) + num.ToString();
					doubleInputReadOnlyPro.Size = new Size(75, 20);
					doubleInputReadOnlyPro.TabIndex = 7 + (num - 1) * 5;
					doubleInputReadOnlyPro.ReadOnly = flag2;
					doubleInputReadOnlyPro.Increment = 0.0;
					Controls.Add(doubleInputReadOnlyPro);
				}
				if (sigForm.DataSource.Columns.Contains(StringTable.StringPool.GetString(1779284) + num.ToString()))
				{
					DoubleInputReadOnlyPro doubleInputReadOnlyPro = new DoubleInputReadOnlyPro();
					doubleInputReadOnlyPro.BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
					doubleInputReadOnlyPro.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
					doubleInputReadOnlyPro.Location = new Point(260, 5 + num * 25);
					doubleInputReadOnlyPro.Name = StringTable.StringPool.GetString(1779284) + num.ToString();
					doubleInputReadOnlyPro.Size = new Size(60, 20);
					doubleInputReadOnlyPro.TabIndex = 8 + (num - 1) * 5;
					doubleInputReadOnlyPro.ReadOnly = flag2;
					doubleInputReadOnlyPro.Increment = 0.0;
					Controls.Add(doubleInputReadOnlyPro);
					// Marks that the 1779284 column is present in at least one row.
					flag = true;
				}
				if (sigForm.DataSource.Columns.Contains(StringTable.StringPool.GetString(1779267) + num.ToString()))
				{
					ComboBoxExReadOnly comboBoxExReadOnly = new ComboBoxExReadOnly();
					comboBoxExReadOnly.DropDownStyle = ComboBoxStyle.DropDownList;
					// Each combo gets its own copy of the table so that it has its own position in
					// the binding context. Sharing one table would make every combo follow the
					// same selection.
					comboBoxExReadOnly.DataSource = dtTva.Copy();
					comboBoxExReadOnly.DisplayMember = StringTable.StringPool.GetString(17453);
					comboBoxExReadOnly.ValueMember = StringTable.StringPool.GetString(4610);
					comboBoxExReadOnly.DrawMode = DrawMode.OwnerDrawFixed;
					comboBoxExReadOnly.FormattingEnabled = true;
					comboBoxExReadOnly.ItemHeight = 14;
					comboBoxExReadOnly.Location = new Point(330, 5 + num * 25);
					comboBoxExReadOnly.Name = StringTable.StringPool.GetString(1779267) + num.ToString();
					comboBoxExReadOnly.Size = new Size(60, 20);
					comboBoxExReadOnly.TabIndex = 9 + (num - 1) * 5;
					comboBoxExReadOnly.ReadOnly = flag2;
					comboBoxExReadOnly.SelectedValueChanged += Coefficient_SelectedValueChanged;
					Controls.Add(comboBoxExReadOnly);
				}
				// The last input is the percentage that ToggleDecomposition applies. It has its
				// own fixed display format.
				if (!sigForm.DataSource.Columns.Contains(StringTable.StringPool.GetString(1779231) + num.ToString()))
				{
					continue;
				}
				DoubleInputReadOnlyPro doubleInputReadOnlyPro2 = new DoubleInputReadOnlyPro();
				doubleInputReadOnlyPro2.BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
				doubleInputReadOnlyPro2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
				doubleInputReadOnlyPro2.Location = new Point(400, 5 + num * 25);
				doubleInputReadOnlyPro2.Name = StringTable.StringPool.GetString(1779231) + num.ToString();
				doubleInputReadOnlyPro2.Size = new Size(50, 20);
				doubleInputReadOnlyPro2.TabIndex = 10 + (num - 1) * 5;
				doubleInputReadOnlyPro2.DisplayFormat = StringTable.StringPool.GetString(861179);
				doubleInputReadOnlyPro2.ReadOnly = flag2;
				Controls.Add(doubleInputReadOnlyPro2);
			}
			// Without any 1779284 input, its header is hidden and every column to its right, both
			// headers and row controls, moves 65 pixels left to close the gap.
			if (!flag)
			{
				lTc.Visible = false;
				lTtc.Left -= 65;
				lTaux.Left -= 65;
				foreach (Control control in Controls)
				{
					if (control.Name.StartsWith(StringTable.StringPool.GetString(1779267)) || control.Name.StartsWith(StringTable.StringPool.GetString(1779231)))
					{
						control.Left -= 65;
					}
				}
			}
			// A one-item context menu switches the computed view on and off.
			ContextMenuStrip = new ContextMenuStrip();
			int ival = ContextMenuStrip.Items.Add(new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1779754), StringTable.StringPool.GetString(1779775), StringTable.StringPool.GetString(1779802)), null, ToggleDecomposition));
			ContextMenuStrip.Opening += ContextMenuStrip_Opening;
		}

		/// <summary>
		/// The menu item is disabled while the form is filtering, because toggling changes bindings
		/// and read-only states that FilterPrepare and Filter manage.
		/// </summary>
		private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			ContextMenuStrip.Items[0].Enabled = !((SigForm)Form).IsFiltring;
		}

		/// <summary>
		/// Switches views for each row that has a percentage input. Turning the computed view on
		/// first writes each of the first two inputs into row 0 and unbinds it. It then shows the
		/// base value reduced by the percentage and hides the percentage field. Turning it off
		/// rebinds both inputs and resets their read-only state. Rows without a percentage input
		/// are left alone, but the menu check mark and showDecomposition flip in either case.
		/// </summary>
		private void ToggleDecomposition(object sender, EventArgs e)
		{
			int num = 0;
			// Walks the rows exactly as the constructor does, with the same 32 cap and the same
			// skip test, so num matches the suffixes of the controls that were created.
			foreach (DataRow dataRow in dtNumbers.Rows)
			{
				num++;
				if (num > 32)
				{
					break;
				}
				// Skipped rows have no controls, so they are not looked at.
				if (Convert.ToInt32(dataRow[StringTable.StringPool.GetString(24437)]) > Convert.ToInt32(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]))
				{
					continue;
				}
				DoubleInputReadOnlyPro doubleInputReadOnlyPro = null;
				// A missing column leaves the matching variable null; the branches below then skip
				// that input.
				if (Form.DataSource.Columns.Contains(StringTable.StringPool.GetString(1779197) + num.ToString()))
				{
					doubleInputReadOnlyPro = (DoubleInputReadOnlyPro)Controls[StringTable.StringPool.GetString(1779197) + num.ToString()];
				}
				DoubleInputReadOnlyPro doubleInputReadOnlyPro2 = null;
				if (Form.DataSource.Columns.Contains(StringTable.StringPool.GetString(1779214) + num.ToString()))
				{
					doubleInputReadOnlyPro2 = (DoubleInputReadOnlyPro)Controls[StringTable.StringPool.GetString(1779214) + num.ToString()];
				}
				DoubleInputReadOnlyPro doubleInputReadOnlyPro3 = null;
				if (Form.DataSource.Columns.Contains(StringTable.StringPool.GetString(1779231) + num.ToString()))
				{
					doubleInputReadOnlyPro3 = (DoubleInputReadOnlyPro)Controls[StringTable.StringPool.GetString(1779231) + num.ToString()];
					// Here the computed view is being turned on.
					if (!showDecomposition)
					{
						if (doubleInputReadOnlyPro != null)
						{
							doubleInputReadOnlyPro.DataBindings.Clear();
							// SmartReplace writes the input's value into row 0, using the decimals
							// from its display format. The value is then read back, so the
							// computation starts from what the record holds.
							MercatorApi.Api.SmartReplace(Form.DataSource.Rows[0], doubleInputReadOnlyPro.Name, doubleInputReadOnlyPro.Value, MercatorApi.Api.DecFromDisplayFormat(doubleInputReadOnlyPro.DisplayFormat));
							double num2 = Convert.ToDouble(Form.DataSource.Rows[0][doubleInputReadOnlyPro.Name]);
							// A zero base (after rounding to 5 decimals) falls back to column
							// 971792. If that is zero too, it falls back to column 1779248 divided
							// by one plus column 184038 as a percentage: 121 with 21 gives 121 /
							// 1.21 = 100.
							if (Math.Round(num2, 5) == 0.0)
							{
								num2 = Convert.ToDouble(Form.DataSource.Rows[0][StringTable.StringPool.GetString(971792)]);
							}
							if (Math.Round(num2, 5) == 0.0)
							{
								num2 = Convert.ToDouble(Form.DataSource.Rows[0][StringTable.StringPool.GetString(1779248)]) / (1.0 + Convert.ToDouble(Form.DataSource.Rows[0][StringTable.StringPool.GetString(184038)]) / 100.0);
							}
							// Reduces the base by the row's percentage and rounds to the display
							// decimals. A base of 200 with 10 in the percentage field gives 200 *
							// 90 / 100 = 180.
							doubleInputReadOnlyPro.Value = Math.Round(num2 * (100.0 - doubleInputReadOnlyPro3.Value) / 100.0, MercatorApi.Api.DecFromDisplayFormat(doubleInputReadOnlyPro.DisplayFormat));
							// Locked because the field now shows a derived value that is no longer
							// bound to the record.
							doubleInputReadOnlyPro.ReadOnly = true;
						}
						if (doubleInputReadOnlyPro2 != null)
						{
							doubleInputReadOnlyPro2.DataBindings.Clear();
							MercatorApi.Api.SmartReplace(Form.DataSource.Rows[0], doubleInputReadOnlyPro2.Name, doubleInputReadOnlyPro2.Value, MercatorApi.Api.DecFromDisplayFormat(doubleInputReadOnlyPro2.DisplayFormat));
							double num2 = Convert.ToDouble(Form.DataSource.Rows[0][doubleInputReadOnlyPro2.Name]);
							// Mirror of the first input with the fallbacks swapped. A zero base
							// tries column 1779248, then column 971792 multiplied by one plus the
							// percentage, so 100 with 21 gives 121.
							if (Math.Round(num2, 5) == 0.0)
							{
								num2 = Convert.ToDouble(Form.DataSource.Rows[0][StringTable.StringPool.GetString(1779248)]);
							}
							if (Math.Round(num2, 5) == 0.0)
							{
								num2 = Convert.ToDouble(Form.DataSource.Rows[0][StringTable.StringPool.GetString(971792)]) * (1.0 + Convert.ToDouble(Form.DataSource.Rows[0][StringTable.StringPool.GetString(184038)]) / 100.0);
							}
							doubleInputReadOnlyPro2.Value = Math.Round(num2 * (100.0 - doubleInputReadOnlyPro3.Value) / 100.0, MercatorApi.Api.DecFromDisplayFormat(doubleInputReadOnlyPro2.DisplayFormat));
							doubleInputReadOnlyPro2.ReadOnly = true;
						}
						// The percentage field is hidden while its effect is already applied to
						// the shown values.
						doubleInputReadOnlyPro3.Visible = false;
					}
					else
					{
						// Here the computed view is being turned off. Read-only is recomputed with
						// the constructor's rule, since the computed view forced it on.
						bool flag = Convert.ToInt32(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]) < Convert.ToInt32(dataRow[StringTable.StringPool.GetString(68565)]) || readonly_V;
						if (doubleInputReadOnlyPro != null)
						{
							// Rebinds with the update mode that MakeDataBindings stored, so the
							// record's value replaces the computed one.
							Binding binding = doubleInputReadOnlyPro.DataBindings.Add(StringTable.StringPool.GetString(989755), Form.DataSource, doubleInputReadOnlyPro.Name.ToUpper(), false, updateMode);
							doubleInputReadOnlyPro.ReadOnly = flag;
						}
						if (doubleInputReadOnlyPro2 != null)
						{
							Binding binding2 = doubleInputReadOnlyPro2.DataBindings.Add(StringTable.StringPool.GetString(989755), Form.DataSource, doubleInputReadOnlyPro2.Name.ToUpper(), false, updateMode);
							doubleInputReadOnlyPro2.ReadOnly = flag;
						}
						doubleInputReadOnlyPro3.Visible = true;
					}
				}
			}
			// The flag and the menu check mark flip even when no row has a percentage input.
			showDecomposition = !showDecomposition;
			((ToolStripMenuItem)ContextMenuStrip.Items[0]).Checked = showDecomposition;
			// Moves focus to the form's browser after the switch.
			bool flag2 = ((SigForm)Form).browser.Focus();
		}

		/// <summary>
		/// A new combo selection changes the decimal count of the two inputs in the same row.
		/// </summary>
		private void Coefficient_SelectedValueChanged(object sender, EventArgs e)
		{
			UpdateDisplayFormat((ComboBoxExReadOnly)sender);
		}

		/// <summary>
		/// Binds every input and combo to the column named after it, in upper case. Bindings are
		/// added without clearing existing ones, so this is meant to run once per control.
		/// </summary>
		public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
		{
			// Kept so that ToggleDecomposition can rebind with the same mode later.
			this.updateMode = updateMode;
			foreach (Control control in Controls)
			{
				if (control is DoubleInputReadOnlyPro)
				{
					control.DataBindings.Add(StringTable.StringPool.GetString(989755), dataSource, control.Name.ToUpper(), false, updateMode);
					control.Enter += Control_Enter;
					control.Leave += Control_Leave;
				}
				else if (control is ComboBoxExReadOnly)
				{
					Binding binding = control.DataBindings.Add(StringTable.StringPool.GetString(1360184), dataSource, control.Name.ToUpper(), false, updateMode);
					control.Enter += Control_Enter;
					control.Leave += Control_Leave;
				}
			}
			// Formats are applied after binding, once the combos show the record's values.
			RefreshDisplayFormats();
		}

		/// <summary>
		/// The highlight uses the field's own ReadOnly. The control-wide ReadOnly only applies to
		/// senders of other types.
		/// </summary>
		private void Control_Enter(object sender, EventArgs e)
		{
			bool readOnly = ReadOnly;
			if (sender is DoubleInputReadOnlyPro)
			{
				readOnly = ((DoubleInputReadOnlyPro)sender).ReadOnly;
			}
			else if (sender is ComboBoxExReadOnly)
			{
				readOnly = ((ComboBoxExReadOnly)sender).ReadOnly;
			}
			_Divers.ApplyValidationHighlight((Control)sender, formTorlevik.Highlighter, readOnly);
		}

		/// <summary>
		/// Clears the highlight, then checks whether leaving an editable field should trigger a
		/// refresh.
		/// </summary>
		private void Control_Leave(object sender, EventArgs e)
		{
			formTorlevik.Highlighter.SetHighlightColor((Control)sender, DevComponents.DotNetBar.Validator.eHighlightColor.None);
			// Leaving a read-only input cannot have changed data, so nothing is refreshed.
			if (sender is DoubleInputReadOnlyPro && ((DoubleInputReadOnlyPro)sender).ReadOnly)
			{
				return;
			}
			if (sender is DoubleInputReadOnlyPro && ((DoubleInputReadOnlyPro)sender).ReadOnly)
			{
				return;
			}
			SigStock sigStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
			// A refresh is scheduled when scripts are enabled and the stock module's field list
			// has the pool key, or when expressions are registered.
			if (ExecScript && sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(250540)) || ExpressionsToRefresh != null)
			{
				// RefreshAfterLeave is handed to a new TimerOneShot rather than being called
				// inline from the Leave handler.
				new TimerOneShot(RefreshAfterLeave);
			}
		}

		/// <summary>
		/// Runs the work that Control_Leave scheduled, in a fixed order.
		/// </summary>
		private void RefreshAfterLeave(object sender, EventArgs e)
		{
			// EndCurrentEdit pushes pending edits into the data source, so the script and the
			// expressions see the value just entered.
			formTorlevik.BindingContext[formTorlevik.DataSource].EndCurrentEdit();
			SigStock sigStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
			// Uses the same condition as Control_Leave, checked again because the state may have
			// changed since the call was scheduled.
			if (ExecScript && sigStock.FieldList.ContainsKey(StringTable.StringPool.GetString(250540)))
			{
				ScriptCalculator.RunStoredScript((SigForm)formTorlevik);
			}
			if (ExpressionsToRefresh != null)
			{
				foreach (MovableExpression item in ExpressionsToRefresh)
				{
					// Each registered expression is evaluated again and its result shown as its
					// text.
					item.Text = item.Evaluate();
				}
			}
		}

		/// <summary>
		/// Refreshes formats only for rows that have both of the first two inputs and a combo.
		/// Other rows keep their default formats.
		/// </summary>
		private void RefreshDisplayFormats()
		{
			for (int num = 1; num <= 32; num++)
			{
				if (Controls[StringTable.StringPool.GetString(1779197) + num.ToString()] == null || Controls[StringTable.StringPool.GetString(1779214) + num.ToString()] == null || Controls[StringTable.StringPool.GetString(1779267) + num.ToString()] == null || !Controls.ContainsKey(StringTable.StringPool.GetString(1779267) + num.ToString()))
				{
					continue;
				}
				ComboBoxExReadOnly comboBoxExReadOnly = (ComboBoxExReadOnly)Controls[StringTable.StringPool.GetString(1779267) + num.ToString()];
				UpdateDisplayFormat(comboBoxExReadOnly);
			}
		}

		private void UpdateDisplayFormat(ComboBoxExReadOnly cb)
		{
			// With nothing selected the formats are left unchanged.
			if (cb.SelectedValue != null)
			{
				// Everything after the first eight characters of the combo's name is used as the
				// suffix of the two sibling inputs.
				string value = cb.Name.Substring(8, cb.Name.Length - 8);
				string filterExpression = cb.SelectedValue.ToString();
				// The selected value is put into a pool format string and used as a Select filter
				// on the second table; only the first match is used.
				DataRow[] array = dtTva.Select(string.Format(StringTable.StringPool.GetString(1638056), filterExpression));
				if (array.Length > 0)
				{
					// Column 266976 of the matching row gives the number of decimals.
					int num = Convert.ToInt32(array[0][StringTable.StringPool.GetString(266976)]);
					// The format is the pool prefix, then one pool piece only when the count is
					// above zero, then another piece repeated count times. A count of 2 yields
					// prefix + piece + two repeats; a count of 0 yields the prefix alone.
					string text = StringTable.StringPool.GetString(4717) + MercatorApi.Api.Iif(num > 0, StringTable.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(4747), num);
					// Each input is checked first, because a row may lack either input.
					if (Controls.ContainsKey(StringTable.StringPool.GetString(1779197) + value))
					{
						((DoubleInputReadOnlyPro)Controls[StringTable.StringPool.GetString(1779197) + value]).DisplayFormat = text;
					}
					if (Controls.ContainsKey(StringTable.StringPool.GetString(1779214) + value))
					{
						((DoubleInputReadOnlyPro)Controls[StringTable.StringPool.GetString(1779214) + value]).DisplayFormat = text;
					}
				}
			}
		}

		/// <summary>
		/// Leaves the computed view so that the inputs are bound and the percentage fields are
		/// visible. It then makes every input and combo on all 32 possible rows editable, so any
		/// field can take a criterion.
		/// </summary>
		public void FilterPrepare()
		{
			// Turning the view off restores the bindings and shows the percentage fields again.
			if (showDecomposition)
			{
				ToggleDecomposition(null, null);
			}
			for (int num = 1; num <= 32; num++)
			{
				foreach (int nameId in new int[] { 1779197, 1779214, 1779284, 1779231 })
				{
					// The string indexer of Controls returns null for a missing name, which covers
					// rows or columns without a control.
					DoubleInputReadOnlyPro doubleInputReadOnlyPro = (DoubleInputReadOnlyPro)Controls[StringTable.StringPool.GetString(nameId) + num.ToString()];
					if (doubleInputReadOnlyPro != null)
					{
						doubleInputReadOnlyPro.ReadOnly = false;
					}
				}
				ComboBoxExReadOnly comboBoxExReadOnly = (ComboBoxExReadOnly)Controls[StringTable.StringPool.GetString(1779267) + num.ToString()];
				if (comboBoxExReadOnly != null)
				{
					comboBoxExReadOnly.ReadOnly = false;
				}
			}
		}

		/// <summary>
		/// Builds a filter from the grid and restores each field's read-only state on the way.
		/// Criteria are appended in row order, then field order, and with no entries the result is
		/// an empty string.
		/// </summary>
		public string Filter()
		{
			string filter = "";
			for (int num = 1; num <= 32; num++)
			{
				// Same rule as the constructor, using the value saved in niveaux. A skipped row's
				// slot is 0, but such rows have no controls here anyway.
				bool flag = Convert.ToInt32(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]) < niveaux[num - 1] || readonly_V;
				foreach (int nameId in new int[] { 1779197, 1779214, 1779284, 1779231 })
				{
					string name = StringTable.StringPool.GetString(nameId) + num.ToString();
					DoubleInputReadOnlyPro doubleInputReadOnlyPro = (DoubleInputReadOnlyPro)Controls[name];
					if (doubleInputReadOnlyPro != null)
					{
						doubleInputReadOnlyPro.ReadOnly = flag;
						// Zero means no criterion, so a filter on a value of zero cannot be
						// expressed.
						if (doubleInputReadOnlyPro.Value != 0.0)
						{
							filter += string.Format(StringTable.StringPool.GetString(1734670), name, doubleInputReadOnlyPro.Value);
						}
					}
				}
				string comboName = StringTable.StringPool.GetString(1779267) + num.ToString();
				ComboBoxExReadOnly comboBoxExReadOnly = (ComboBoxExReadOnly)Controls[comboName];
				if (comboBoxExReadOnly != null)
				{
					comboBoxExReadOnly.ReadOnly = flag;
					if (comboBoxExReadOnly.SelectedValue != null)
					{
						// The combo value goes through UnquoteSql before it is formatted into the
						// criterion.
						filter += string.Format(StringTable.StringPool.GetString(1734699), comboName, MercatorApi.Api.UnquoteSql(comboBoxExReadOnly.SelectedValue.ToString()));
					}
				}
			}
			return filter;
		}

		/// <summary>
		/// Alignment runs once, on the first paint, when the auto-sized row labels have their
		/// widths.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!notFirstPaint)
			{
				notFirstPaint = true;
				AlignControlsToWidest();
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// Widens the label column to the widest row label. For example, a widest label of 110
		/// moves every control without the label prefix, headers included, 35 pixels right; at 75
		/// or less nothing moves.
		/// </summary>
		internal void AlignControlsToWidest()
		{
			int num = 75;
			foreach (Control control in Controls)
			{
				if (control.Name.StartsWith(StringTable.StringPool.GetString(1779301)))
				{
					num = MercatorApi.Api.Max(num, control.Width);
				}
			}
			if (num > 75)
			{
				foreach (Control control2 in Controls)
				{
					if (!control2.Name.StartsWith(StringTable.StringPool.GetString(1779301)))
					{
						control2.Left += num - 75;
					}
				}
			}
		}

		/// <summary>
		/// Disposes the designer container when disposing; the child controls are released by the
		/// base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the five header labels at the x positions the row controls align with and sets
		/// the control's size. The constructor later replaces their texts with language-specific
		/// ones.
		/// </summary>
		private void InitializeComponent()
		{
			this.lEhtDisplay = new RennoRio._BaseClasses.LabelX();
			this.lRefHt = new RennoRio._BaseClasses.LabelX();
			this.lTc = new RennoRio._BaseClasses.LabelX();
			this.lTtc = new RennoRio._BaseClasses.LabelX();
			this.lTaux = new RennoRio._BaseClasses.LabelX();
			this.SuspendLayout();
			this.lEhtDisplay.BackgroundStyle.Class = "";
			this.lEhtDisplay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lEhtDisplay.Location = new System.Drawing.Point(90, 3);
			this.lEhtDisplay.Name = StringTable.StringPool.GetString(725100);
			this.lEhtDisplay.Size = new System.Drawing.Size(75, 23);
			this.lEhtDisplay.TabIndex = 0;
			this.lEhtDisplay.Text = StringTable.StringPool.GetString(1779324);
			this.lEhtDisplay.TextAlignment = System.Drawing.StringAlignment.Center;
			this.lRefHt.BackgroundStyle.Class = "";
			this.lRefHt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lRefHt.Location = new System.Drawing.Point(175, 3);
			this.lRefHt.Name = StringTable.StringPool.GetString(1436498);
			this.lRefHt.Size = new System.Drawing.Size(75, 23);
			this.lRefHt.TabIndex = 1;
			this.lRefHt.Text = StringTable.StringPool.GetString(1779343);
			this.lRefHt.TextAlignment = System.Drawing.StringAlignment.Center;
			this.lTc.BackgroundStyle.Class = "";
			this.lTc.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lTc.Location = new System.Drawing.Point(260, 3);
			this.lTc.Name = StringTable.StringPool.GetString(1436545);
			this.lTc.Size = new System.Drawing.Size(60, 23);
			this.lTc.TabIndex = 2;
			this.lTc.Text = StringTable.StringPool.GetString(908697);
			this.lTc.TextAlignment = System.Drawing.StringAlignment.Center;
			this.lTtc.BackgroundStyle.Class = "";
			this.lTtc.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lTtc.Location = new System.Drawing.Point(330, 3);
			this.lTtc.Name = StringTable.StringPool.GetString(1436577);
			this.lTtc.Size = new System.Drawing.Size(60, 23);
			this.lTtc.TabIndex = 3;
			this.lTtc.Text = StringTable.StringPool.GetString(880627);
			this.lTtc.TextAlignment = System.Drawing.StringAlignment.Center;
			this.lTaux.BackgroundStyle.Class = "";
			this.lTaux.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lTaux.Location = new System.Drawing.Point(400, 3);
			this.lTaux.Name = StringTable.StringPool.GetString(1436603);
			this.lTaux.Size = new System.Drawing.Size(50, 23);
			this.lTaux.TabIndex = 4;
			this.lTaux.Text = StringTable.StringPool.GetString(267499);
			this.lTaux.TextAlignment = System.Drawing.StringAlignment.Center;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.lTaux);
			base.Controls.Add(this.lTtc);
			base.Controls.Add(this.lTc);
			base.Controls.Add(this.lRefHt);
			base.Controls.Add(this.lEhtDisplay);
			base.Name = StringTable.StringPool.GetString(151757);
			base.Size = new System.Drawing.Size(450, 300);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The explicit interface members forward to the matching Control members, so the
		/// movable-control framework works on the real control.
		/// </summary>
		string IMovableControl.Name
		{
			get
			{
				return Name;
			}
			set
			{
				Name = value;
			}
		}

		bool IMovableControl.Enabled
		{
			get
			{
				return Enabled;
			}
			set
			{
				Enabled = value;
			}
		}

		Control IMovableControl.Parent
		{
			get
			{
				return Parent;
			}
			set
			{
				Parent = value;
			}
		}

		/// <summary>
		/// Returns the result of Control.Focus.
		/// </summary>
		bool IMovableControl.Focus()
		{
			return Focus();
		}
	}
}
