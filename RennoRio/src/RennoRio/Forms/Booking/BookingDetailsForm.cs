/*
 * Shows one accounting booking, identified by exercise, journal and piece number, as a tree of
 * amount lines in a window. ShowStatic either brings an open window for the same booking to the
 * front or queries the booking and builds a new form. The form's Load handler turns the query's
 * table 0 rows into top-level nodes, and AddDetailNodes adds grouped child lines from table 2.
 * Every amount node goes into _amountNodes, so the context menu can later redraw all amounts with
 * the second value. The form also supplies the query, parameters and report type for standard
 * printing.
 */
using System;
using Dialogs2;

namespace RennoRio.Forms.Booking
{
	
	public class BookingDetailsForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IPrintableForm, RennoRio.Interfaces.IStandardPrintableForm
	{
		
		/// <summary>
		/// The exercise, journal and piece values together identify the booking. ShowStatic
		/// compares them to find an open window, and DataSourceForReport passes them as query
		/// parameters.
		/// </summary>
		private int _exercise;
		
		private string _journal;
		
		private long _piece;
		
		/// <summary>
		/// Read from row 0 of table 0, or of table 2 for a detail-table booking; passed to the
		/// report twice under different keys.
		/// </summary>
		private string _headerCode;
		
		private string _headerLabel;
		
		private System.Data.DataSet _dataSet;
		
		/// <summary>
		/// True when the booking is shown only from the detail table. Load then builds root-level
		/// groups instead of one node per table 0 row.
		/// </summary>
		private bool _fromDetailTable;
		
		private System.Windows.Forms.MenuItem _menuFirstAmount;
		
		private System.Windows.Forms.MenuItem _menuSecondAmount;
		
		private System.Data.DataTable _mainTable;
		
		private System.Data.DataTable _detailTable;
		
		/// <summary>
		/// Journal type and sub-type come from row 0 of table 1. Type 4 with sub-type 4 makes Load
		/// substitute the second amount when the first is zero.
		/// </summary>
		private int _journalType;
		
		private int _journalSubType;
		
		/// <summary>
		/// Holds every DataNode that Load and AddDetailNodes put in the tree, whether top-level,
		/// group or line, so ShowAmounts can reformat all of them.
		/// </summary>
		private System.Collections.Generic.List<Dialogs2.DataNode> _amountNodes = new System.Collections.Generic.List<Dialogs2.DataNode>();
		
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.Panel panelTop;
		
		private DevComponents.AdvTree.AdvTree advTree;
		
		private DevComponents.AdvTree.NodeConnector nodeConnector;
		
		private DevComponents.DotNetBar.ElementStyle elementStyle;
		
		private RennoRio._BaseClasses.LabelX labelTitle;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader1;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader2;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader3;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader4;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader5;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader6;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader7;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader8;
		
		private DevComponents.AdvTree.ColumnHeader columnHeader0;



		/// <summary>
		/// Requires at least one row in table 1 and in the header table (table 0, or table 2 when
		/// fromDetailTable). ShowStatic checks this before it calls the constructor.
		/// </summary>
		internal BookingDetailsForm(int ex, string journal, long piece, System.Data.DataSet dataSet, bool fromDetailTable)
			: base(Dialogs2.StringPool.GetString(1405732))
		{
			this._exercise = ex;
			this._journal = journal;
			this._piece = piece;
			if (!fromDetailTable)
			{
				this._headerCode = dataSet.Tables[0].Rows[0][Dialogs2.StringPool.GetString(70151)].ToString();
				this._headerLabel = dataSet.Tables[0].Rows[0][Dialogs2.StringPool.GetString(1397427)].ToString();
			}
			else
			{
				this._headerCode = dataSet.Tables[2].Rows[0][Dialogs2.StringPool.GetString(70151)].ToString();
				this._headerLabel = dataSet.Tables[2].Rows[0][Dialogs2.StringPool.GetString(1397427)].ToString();
			}
			this._dataSet = dataSet;
			this._fromDetailTable = fromDetailTable;
			// Components must exist before panelTop and advTree are used on the next lines.
			this.InitializeComponent();
			if (!Globals.DesignMode)
			{
				this.TouchControls.Add(this.panelTop);
			}
			this.advTree.LicenseKey = Dialogs2.StringPool.GetString(22605);
			// Cached here so the Load handler can test the type and sub-type for each row without
			// going back to the dataset.
			this._journalType = System.Convert.ToInt32(dataSet.Tables[1].Rows[0][Dialogs2.StringPool.GetString(9782)]);
			this._journalSubType = System.Convert.ToInt32(dataSet.Tables[1].Rows[0][Dialogs2.StringPool.GetString(27682)]);
		}



		/// <summary>
		/// Runs once when the form loads. It sets the caption and icon, fills the tree inside
		/// BeginUpdate/EndUpdate and builds the context menu. The expand and collapse items are
		/// added only if any detail line was added.
		/// </summary>
		private void BookingDetailsForm_Load(object sender, System.EventArgs e)
		{
			this.panelTop.BackColor = Globals.FormBackColorValue;
			bool hasDetails = false;
			this._mainTable = this._dataSet.Tables[0];
			this._detailTable = null;
			// This is the same option test ShowStatic uses to decide whether to query the detail
			// table. Without it _detailTable stays null and AddDetailNodes adds nothing.
			if (Globals.OptionsValue.Contains(Dialogs2.StringPool.GetString(46543)))
			{
				this._detailTable = this._dataSet.Tables[2];
			}
			int docType;
			bool flagValue;
			System.DateTime docDate;
			// In detail-table mode the document type is fixed at 4 and the flag at false, so the
			// caption always comes from xLibTypeDoc.
			if (this._fromDetailTable)
			{
				this.labelTitle.Text = this._detailTable.Rows[0][Dialogs2.StringPool.GetString(1397427)].ToString();
				docType = 4;
				flagValue = false;
				docDate = System.Convert.ToDateTime(this._detailTable.Rows[0][Dialogs2.StringPool.GetString(1397450)]);
			}
			else
			{
				this.labelTitle.Text = this._mainTable.Rows[0][Dialogs2.StringPool.GetString(1397427)].ToString();
				docType = System.Convert.ToInt32(this._mainTable.Rows[0][Dialogs2.StringPool.GetString(9782)]);
				flagValue = System.Convert.ToBoolean(this._mainTable.Rows[0][Dialogs2.StringPool.GetString(26513)]);
				docDate = System.Convert.ToDateTime(this._mainTable.Rows[0][Dialogs2.StringPool.GetString(1397450)]);
			}
			if (docType == 1 && flagValue != false)
			{
				this.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1397471), Dialogs2.StringPool.GetString(1397510), Dialogs2.StringPool.GetString(1397555));
			}
			else if (docType == 2 && flagValue != false)
			{
				this.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1397604), Dialogs2.StringPool.GetString(1397651), Dialogs2.StringPool.GetString(1397698));
			}
			else
			{
				this.Text = MercatorController.xFunctions.xLibTypeDoc(Dialogs2.StringPool.GetString(29574), docType, Globals.Langue);
			}
			BookingDetailsForm form = this;
			string title = form.Text;
			// The caption joins the base title, the localized label of table 1 row 0, the piece
			// number and the date. The date uses the month-first or the other pooled pattern
			// according to Globals.DateMDY, with invariant culture so separators don't follow the
			// user's culture.
			string caption = string.Concat(new string[]
			{
				title,
				Dialogs2.StringPool.GetString(973938),
				_Divers.GetLocalizedLabel(this._dataSet.Tables[1].Rows[0]),
				Dialogs2.StringPool.GetString(5243),
				this._piece.ToString(),
				Dialogs2.StringPool.GetString(940382),
				docDate.ToString(Globals.DateMDY ? Dialogs2.StringPool.GetString(446004) : Dialogs2.StringPool.GetString(445983), System.Globalization.DateTimeFormatInfo.InvariantInfo)
			});
			form.Text = caption;
			// The resource name is built from docType, so every document type that reaches this
			// line needs a matching embedded icon resource.
			this.Icon = new System.Drawing.Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format(Dialogs2.StringPool.GetString(1397747), docType)));
			this.advTree.BeginUpdate();
			this.advTree.AllowDrop = false;
			// Column headers are set again here with the language-specific text chosen by
			// Iif_langue, which replaces the fixed designer text.
			this.advTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(318576), Dialogs2.StringPool.GetString(318591), Dialogs2.StringPool.GetString(318608));
			this.advTree.Columns[3].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1397846), Dialogs2.StringPool.GetString(1397863), Dialogs2.StringPool.GetString(1397884));
			this.advTree.Columns[5].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(703296), Dialogs2.StringPool.GetString(670392), Dialogs2.StringPool.GetString(353387));
			this.advTree.Columns[6].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1397895), Dialogs2.StringPool.GetString(1397906), Dialogs2.StringPool.GetString(1235571));
			this.advTree.Columns[7].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1175440), Dialogs2.StringPool.GetString(1175440), Dialogs2.StringPool.GetString(1175701));
			if (!this._fromDetailTable)
			{
				foreach (System.Data.DataRow dataRow in this._mainTable.Rows)
				{
					// Rounding to 5 decimals treats values such as 0.000004 as zero. The second
					// amount is written back into the DataRow itself, so BuildExportTable later
					// sees the copied value too.
					if (System.Math.Round(System.Convert.ToDouble(dataRow[Dialogs2.StringPool.GetString(60286)]), 5) == 0.0 && this._journalType == 4 && this._journalSubType == 4)
					{
						dataRow[Dialogs2.StringPool.GetString(60286)] = dataRow[Dialogs2.StringPool.GetString(60299)];
					}
					// The decimal count is always read from row 0 of the main table, so every row
					// is formatted with the same precision.
					int decimals = System.Convert.ToInt32(this._mainTable.Rows[0][Dialogs2.StringPool.GetString(26571)]);
					double amount = System.Convert.ToDouble(dataRow[Dialogs2.StringPool.GetString(60286)]);
					double secondAmount = System.Convert.ToDouble(dataRow[Dialogs2.StringPool.GetString(60299)]);
					Dialogs2.DataNode node = new Dialogs2.DataNode(amount, System.Convert.ToDouble(dataRow[Dialogs2.StringPool.GetString(60299)]), decimals, dataRow[Dialogs2.StringPool.GetString(360879)].ToString());
					// Adds nine cells so that the indices up to 8 used below exist.
					for (int cellIndex = 0; cellIndex <= 8; cellIndex++)
					{
						node.Cells.Add(new DevComponents.AdvTree.Cell());
					}
					node.Cells[1].Text = dataRow[Dialogs2.StringPool.GetString(27826)].ToString();
					node.Cells[2].HostedControl = this.CreateLinkButton(true, Dialogs2.StringPool.GetString(81429) + dataRow[Dialogs2.StringPool.GetString(27826)].ToString().PadRight(10));
					node.Cells[3].Text = dataRow[Dialogs2.StringPool.GetString(1397917)].ToString();
					// The link button is enabled only when the row's value in that column is
					// non-empty. Its tag is a prefix from another column followed by the value
					// padded to ten characters.
					node.Cells[4].HostedControl = this.CreateLinkButton(dataRow[Dialogs2.StringPool.GetString(1397917)].ToString() != "", dataRow[Dialogs2.StringPool.GetString(30352)].ToString() + dataRow[Dialogs2.StringPool.GetString(1397917)].ToString().PadRight(10));
					node.Cells[5].Text = dataRow[Dialogs2.StringPool.GetString(71970)].ToString();
					// A row is shown in column 6 as a positive value when the first amount,
					// rounded to its decimals, or the second amount, rounded to DEC_DEV_C, is
					// negative. Otherwise it is shown unchanged in column 7. Example: -40.25 with
					// 2 decimals displays 40.25 in column 6. -0.004 rounds to zero, which is not
					// below zero, so it goes to column 7.
					if (System.Math.Round(amount, decimals) < 0.0 || System.Math.Round(secondAmount, Globals.DEC_DEV_C) < 0.0)
					{
						amount = -amount;
						// The format is a pooled base, then a separator only when decimals > 0,
						// then one pooled piece repeated decimals times. This gives one
						// placeholder per decimal.
						node.Cells[6].Text = amount.ToString(Dialogs2.StringPool.GetString(4717) + MercatorApi.Api.Iif(decimals > 0, Dialogs2.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(4747), decimals));
						node.Cells[6].StyleNormal = new DevComponents.DotNetBar.ElementStyle();
						node.Cells[6].StyleNormal.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
					}
					else
					{
						node.Cells[7].Text = amount.ToString(Dialogs2.StringPool.GetString(4717) + MercatorApi.Api.Iif(decimals > 0, Dialogs2.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(4747), decimals));
						node.Cells[7].StyleNormal = new DevComponents.DotNetBar.ElementStyle();
						node.Cells[7].StyleNormal.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
					}
					node.Cells[8].Text = dataRow[Dialogs2.StringPool.GetString(360879)].ToString();
					int index = this.advTree.Nodes.Add(node);
					this._amountNodes.Add(node);
					// Each top-level row's children are the detail lines whose key matches that
					// row's value in the pooled key column.
					if (this.AddDetailNodes(node, dataRow[Dialogs2.StringPool.GetString(27911)].ToString(), decimals))
					{
						hasDetails = true;
					}
				}
				// Detail rows picked by a separate pooled filter are collected under one extra
				// root node. The empty key (not null) keeps AddDetailNodes on its keyed filter.
				if (this._detailTable != null && this._detailTable.Rows.Count > 0)
				{
					System.Data.DataRow[] array = this._detailTable.Select(Dialogs2.StringPool.GetString(1397928));
					if (array.Length > 0)
					{
						DevComponents.AdvTree.Node otherNode = new DevComponents.AdvTree.Node(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(27764), Dialogs2.StringPool.GetString(1397945), Dialogs2.StringPool.GetString(1397960)));
						int index2 = this.advTree.Nodes.Add(otherNode);
						if (this.AddDetailNodes(otherNode, "", System.Convert.ToInt32(array[0][Dialogs2.StringPool.GetString(26571)])))
						{
							hasDetails = true;
						}
					}
				}
			}
			else
			{
				// In detail-table mode the groups go at the tree root, filtered only by plan,
				// using row 0's decimal count.
				int detailDecimals = System.Convert.ToInt32(this._detailTable.Rows[0][Dialogs2.StringPool.GetString(26571)]);
				hasDetails = this.AddDetailNodes(null, null, detailDecimals);
			}
			System.Windows.Forms.MenuItem menuCopy = new System.Windows.Forms.MenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(722107), Dialogs2.StringPool.GetString(722126), Dialogs2.StringPool.GetString(722159)), new System.EventHandler(this.MenuCopy_Click));
			System.Windows.Forms.MenuItem menuExport = new System.Windows.Forms.MenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(722186), Dialogs2.StringPool.GetString(722209), Dialogs2.StringPool.GetString(722246)), new System.EventHandler(this.MenuExport_Click));
			this._menuFirstAmount = new System.Windows.Forms.MenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1238821), Dialogs2.StringPool.GetString(1238854), Dialogs2.StringPool.GetString(1238883)), new System.EventHandler(this.MenuFirstAmount_Click));
			// Starts checked because every node was just drawn with its first amount.
			this._menuFirstAmount.Checked = true;
			this._menuSecondAmount = new System.Windows.Forms.MenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1232309), Dialogs2.StringPool.GetString(1232336), Dialogs2.StringPool.GetString(1232361)), new System.EventHandler(this.MenuSecondAmount_Click));
			this.advTree.ContextMenu = new System.Windows.Forms.ContextMenu(new System.Windows.Forms.MenuItem[]
			{
				menuCopy,
				menuExport,
				new System.Windows.Forms.MenuItem(Dialogs2.StringPool.GetString(100433)),
				this._menuFirstAmount,
				this._menuSecondAmount
			});
			if (hasDetails)
			{
				System.Windows.Forms.MenuItem menuExpandAll = new System.Windows.Forms.MenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(714014), Dialogs2.StringPool.GetString(714035), Dialogs2.StringPool.GetString(714070)), new System.EventHandler(this.MenuExpandAll_Click));
				System.Windows.Forms.MenuItem menuCollapseAll = new System.Windows.Forms.MenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(714095), Dialogs2.StringPool.GetString(714120), Dialogs2.StringPool.GetString(714155)), new System.EventHandler(this.MenuCollapseAll_Click));
				this.advTree.ContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]
				{
					new System.Windows.Forms.MenuItem(Dialogs2.StringPool.GetString(100433)),
					menuExpandAll,
					menuCollapseAll
				});
			}
			this.advTree.EndUpdate();
		}



		/// <summary>
		/// Adds one group node for each plan from 1 to 9 whose ParamsMap entry is non-empty and
		/// that has matching detail rows, with the rows as children. A null key filters by plan
		/// only; any other key filters by key and plan. It returns true if at least one detail row
		/// was added, and false when _detailTable is null.
		/// </summary>
		private bool AddDetailNodes(DevComponents.AdvTree.Node parentNode, string key, int decimals)
		{
			bool result = false;
			if (this._detailTable != null)
			{
				if (parentNode != null)
				{
					// The parent of detail groups is made bold to set it apart from the underlined
					// groups and their lines.
					parentNode.Style = new DevComponents.DotNetBar.ElementStyle();
					parentNode.Style.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
				}
				// This runs on every call, which widens column 0 so the plan number shown in group
				// nodes fits.
				this.advTree.Columns[0].Width.Absolute = 65;
				for (int plan = 1; plan <= 9; plan++)
				{
					// A plan with an empty name in ParamsMap is skipped even if detail rows
					// reference it.
					if (Globals.ParamsMap[Dialogs2.StringPool.GetString(60348) + plan.ToString()] != "")
					{
						System.Data.DataRow[] rows;
						if (key != null)
						{
							rows = this._detailTable.Select(string.Format(Dialogs2.StringPool.GetString(1397977), key, plan));
						}
						else
						{
							rows = this._detailTable.Select(string.Format(Dialogs2.StringPool.GetString(1398042), plan));
						}
						if (rows.Length > 0)
						{
							Dialogs2.DataNode groupNode = new Dialogs2.DataNode();
							groupNode.Style = new DevComponents.DotNetBar.ElementStyle();
							groupNode.Style.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
							for (int cellIndex = 0; cellIndex <= 8; cellIndex++)
							{
								groupNode.Cells.Add(new DevComponents.AdvTree.Cell());
							}
							groupNode.Cells[0].Text = plan.ToString();
							groupNode.Cells[1].Text = Globals.ParamsMap[Dialogs2.StringPool.GetString(60348) + plan.ToString()];
							if (parentNode != null)
							{
								int index = parentNode.Nodes.Add(groupNode);
							}
							else
							{
								int index2 = this.advTree.Nodes.Add(groupNode);
							}
							// Group nodes are registered before their totals are known.
							// ShowAmounts uses the values assigned after the loop.
							this._amountNodes.Add(groupNode);
							double total = 0.0;
							double secondTotal = 0.0;
							foreach (System.Data.DataRow dataRow in rows)
							{
								result = true;
								double amount = System.Convert.ToDouble(dataRow[Dialogs2.StringPool.GetString(60286)]);
								Dialogs2.DataNode lineNode = new Dialogs2.DataNode();
								int lineType = System.Convert.ToInt32(dataRow[Dialogs2.StringPool.GetString(60851)]);
								// Lines with a type above zero, other than 54, are shown in
								// italics and left out of the group totals. Example: types 0, 54
								// and 12 with amounts 100, 50 and 30 give a total of 150, and the
								// 30 line is italic.
								if (lineType > 0 && lineType != 54)
								{
									lineNode.Style = new DevComponents.DotNetBar.ElementStyle();
									lineNode.Style.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
								}
								else
								{
									total += amount;
									secondTotal += System.Convert.ToDouble(dataRow[Dialogs2.StringPool.GetString(60299)]);
								}
								for (int lineCellIndex = 0; lineCellIndex <= 8; lineCellIndex++)
								{
									lineNode.Cells.Add(new DevComponents.AdvTree.Cell());
								}
								lineNode.Cells[1].Text = dataRow[Dialogs2.StringPool.GetString(72461)].ToString();
								// Detail tags start with the same prefix LinkButton_Click tests
								// first, and the code is padded to ten characters for the
								// Substring there.
								lineNode.Cells[2].HostedControl = this.CreateLinkButton(true, Dialogs2.StringPool.GetString(12802) + dataRow[Dialogs2.StringPool.GetString(72461)].ToString().PadRight(10));
								lineNode.Cells[3].Text = "";
								lineNode.Cells[4].Text = "";
								lineNode.Cells[5].Text = dataRow[Dialogs2.StringPool.GetString(73475)].ToString();
								// Stores the first and second amounts, the decimals and the label
								// on the node, which ShowAmounts reads back.
								lineNode.Assign(amount, System.Convert.ToDouble(dataRow[Dialogs2.StringPool.GetString(60299)]), decimals, dataRow[Dialogs2.StringPool.GetString(360879)].ToString());
								if (System.Math.Round(amount, decimals) < 0.0)
								{
									amount = -amount;
									lineNode.Cells[6].Text = amount.ToString(Dialogs2.StringPool.GetString(4717) + MercatorApi.Api.Iif(decimals > 0, Dialogs2.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(4747), decimals));
									lineNode.Cells[6].StyleNormal = new DevComponents.DotNetBar.ElementStyle();
									lineNode.Cells[6].StyleNormal.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
								}
								else
								{
									lineNode.Cells[7].Text = amount.ToString(Dialogs2.StringPool.GetString(4717) + MercatorApi.Api.Iif(decimals > 0, Dialogs2.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(4747), decimals));
									lineNode.Cells[7].StyleNormal = new DevComponents.DotNetBar.ElementStyle();
									lineNode.Cells[7].StyleNormal.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
								}
								lineNode.Cells[8].Text = dataRow[Dialogs2.StringPool.GetString(360879)].ToString();
								int index3 = groupNode.Nodes.Add(lineNode);
								this._amountNodes.Add(lineNode);
							}
							// The group's label and cell 8 text are taken from its first row only.
							groupNode.Assign(total, secondTotal, decimals, rows[0][Dialogs2.StringPool.GetString(360879)].ToString());
							// Unlike top-level rows, the group's column depends only on the sign
							// of the first-amount total.
							if (System.Math.Round(total, decimals) < 0.0)
							{
								total = -total;
								groupNode.Cells[6].Text = total.ToString(Dialogs2.StringPool.GetString(4717) + MercatorApi.Api.Iif(decimals > 0, Dialogs2.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(4747), decimals));
								groupNode.Cells[6].StyleNormal = new DevComponents.DotNetBar.ElementStyle();
								groupNode.Cells[6].StyleNormal.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
							}
							else
							{
								groupNode.Cells[7].Text = total.ToString(Dialogs2.StringPool.GetString(4717) + MercatorApi.Api.Iif(decimals > 0, Dialogs2.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(4747), decimals));
								groupNode.Cells[7].StyleNormal = new DevComponents.DotNetBar.ElementStyle();
								groupNode.Cells[7].StyleNormal.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
							}
							groupNode.Cells[8].Text = rows[0][Dialogs2.StringPool.GetString(360879)].ToString();
						}
					}
				}
			}
			return result;
		}



		/// <summary>
		/// Builds the icon button hosted in a link cell. The click handler is attached only when
		/// enabled, so a disabled button carries its tag but never navigates.
		/// </summary>
		private DevComponents.DotNetBar.ButtonX CreateLinkButton(bool enabled, string tag)
		{
			DevComponents.DotNetBar.ButtonX button = new DevComponents.DotNetBar.ButtonX();
			button.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			button.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			button.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			button.Text = "";
			button.Image = Dialogs2.Resources2._catch;
			button.Tag = tag;
			button.Enabled = enabled;
			if (enabled)
			{
				button.Click += new System.EventHandler(this.LinkButton_Click);
			}
			return button;
		}



		/// <summary>
		/// Chooses which module opens by the tag's prefix, testing each prefix in turn. Any tag
		/// that matches none of them goes to GEN.
		/// </summary>
		private void LinkButton_Click(object sender, System.EventArgs e)
		{
			DevComponents.DotNetBar.ButtonX buttonX = (DevComponents.DotNetBar.ButtonX)sender;
			string s = buttonX.Tag.ToString();
			RennoRio.Sig.SigBase sig;
			if (s.StartsWith(Dialogs2.StringPool.GetString(12802)))
			{
				sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.ANA);
			}
			else if (s.StartsWith(Dialogs2.StringPool.GetString(10191)))
			{
				sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
			}
			else if (s.StartsWith(Dialogs2.StringPool.GetString(2627)))
			{
				sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
			}
			else
			{
				sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
			}
			// This skips the first character and passes the next ten, the padded code when the
			// prefix is one character. The PadRight(10) in the tag builders ensures at least ten
			// characters follow such a prefix.
			sig.Show(s.Substring(1, 10));
		}



		/// <summary>
		/// The two amount items behave as a radio pair: each unchecks the other before the tree is
		/// redrawn.
		/// </summary>
		private void MenuFirstAmount_Click(object sender, System.EventArgs e)
		{
			this._menuSecondAmount.Checked = false;
			this._menuFirstAmount.Checked = true;
			this.ShowAmounts(false);
		}



		private void MenuSecondAmount_Click(object sender, System.EventArgs e)
		{
			this._menuSecondAmount.Checked = true;
			this._menuFirstAmount.Checked = false;
			this.ShowAmounts(true);
		}



		/// <summary>
		/// Rewrites the amount text and the cell 8 label of every node in _amountNodes for the
		/// chosen value. Because the sign test always looks at both stored values, a node keeps the
		/// same column whichever amount is shown.
		/// </summary>
		private void ShowAmounts(bool useSecondValue)
		{
			foreach (Dialogs2.DataNode node in this._amountNodes)
			{
				double value;
				if (!useSecondValue)
				{
					value = node.FirstValue;
				}
				else
				{
					value = node.SecondValue;
				}
				double amount = value;
				// The second amount always uses Globals.DEC_DEV_C.
				int decimals = useSecondValue ? Globals.DEC_DEV_C : node.Decimals;
				if (System.Math.Round(node.FirstValue, decimals) < 0.0 || System.Math.Round(node.SecondValue, Globals.DEC_DEV_C) < 0.0)
				{
					amount = -amount;
					node.Cells[6].Text = amount.ToString(Dialogs2.StringPool.GetString(4717) + MercatorApi.Api.Iif(decimals > 0, Dialogs2.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(4747), decimals));
				}
				else
				{
					node.Cells[7].Text = amount.ToString(Dialogs2.StringPool.GetString(4717) + MercatorApi.Api.Iif(decimals > 0, Dialogs2.StringPool.GetString(4744), "") + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(4747), decimals));
				}
				// With the second amount, cell 8 shows one ParamsMap entry for all nodes.
				// Otherwise each node gets back the label it was created with.
				if (useSecondValue)
				{
					node.Cells[8].Text = Globals.ParamsMap[Dialogs2.StringPool.GetString(182119)];
				}
				else
				{
					node.Cells[8].Text = node.Label;
				}
			}
		}



		private void MenuCopy_Click(object sender, System.EventArgs e)
		{
			_Divers.CopyDataTableToClipBoard(this.BuildExportTable());
		}



		private void MenuExport_Click(object sender, System.EventArgs e)
		{
			_Divers.ExportDataTableToFile(this.BuildExportTable());
		}



		/// <summary>
		/// Copy and export both use this table, and it holds only the table 0 rows, not the detail
		/// lines in the tree. A negative amount goes positive into one numeric column and a
		/// non-negative amount into the other, so each row leaves one of the two empty.
		/// </summary>
		private System.Data.DataTable BuildExportTable()
		{
			System.Data.DataTable dataTable = new System.Data.DataTable(Dialogs2.StringPool.GetString(1398067));
			System.Data.DataColumn column = dataTable.Columns.Add(Dialogs2.StringPool.GetString(27826), typeof(string));
			System.Data.DataColumn column2 = dataTable.Columns.Add(Dialogs2.StringPool.GetString(1397917), typeof(string));
			System.Data.DataColumn column3 = dataTable.Columns.Add(Dialogs2.StringPool.GetString(71970), typeof(string));
			System.Data.DataColumn column4 = dataTable.Columns.Add(Dialogs2.StringPool.GetString(356393), typeof(double));
			System.Data.DataColumn column5 = dataTable.Columns.Add(Dialogs2.StringPool.GetString(26513), typeof(double));
			System.Data.DataColumn column6 = dataTable.Columns.Add(Dialogs2.StringPool.GetString(1072147), typeof(string));
			foreach (System.Data.DataRow dataRow in this._dataSet.Tables[0].Rows)
			{
				System.Data.DataRow newRow = dataTable.NewRow();
				newRow[Dialogs2.StringPool.GetString(27826)] = dataRow[Dialogs2.StringPool.GetString(27826)];
				newRow[Dialogs2.StringPool.GetString(1397917)] = dataRow[Dialogs2.StringPool.GetString(1397917)];
				newRow[Dialogs2.StringPool.GetString(71970)] = dataRow[Dialogs2.StringPool.GetString(71970)];
				newRow[Dialogs2.StringPool.GetString(1072147)] = dataRow[Dialogs2.StringPool.GetString(360879)];
				double amount = System.Convert.ToDouble(dataRow[Dialogs2.StringPool.GetString(60286)]);
				if (amount < 0.0)
				{
					newRow[Dialogs2.StringPool.GetString(356393)] = -amount;
				}
				else
				{
					newRow[Dialogs2.StringPool.GetString(26513)] = amount;
				}
				dataTable.Rows.Add(newRow);
			}
			return dataTable;
		}



		private void MenuExpandAll_Click(object sender, System.EventArgs e)
		{
			this.advTree.ExpandAll();
		}



		private void MenuCollapseAll_Click(object sender, System.EventArgs e)
		{
			this.advTree.CollapseAll();
		}



		/// <summary>
		/// Builds the report query by a chain of text replacements on a pooled template, inserting
		/// the language and a ParamsMap value. It then runs the query with the booking's exercise,
		/// journal and piece. It returns null when the query returns nothing; otherwise table 0 is
		/// renamed to the name the report expects.
		/// </summary>
		public System.Data.DataSet DataSourceForReport
		{
			get
			{
				string q = Dialogs2.StringPool.GetString(1398096).Replace(Dialogs2.StringPool.GetString(113273), Dialogs2.StringPool.GetString(113282)).Replace(Dialogs2.StringPool.GetString(5503) + MercatorApi.Api.Replicate(Dialogs2.StringPool.GetString(113282), 6), Dialogs2.StringPool.GetString(5503)).Replace(Dialogs2.StringPool.GetString(1243874), string.Format(Dialogs2.StringPool.GetString(1243905), Globals.Langue, Globals.ParamsMap[Dialogs2.StringPool.GetString(27538)])).Replace(Dialogs2.StringPool.GetString(1402138), Dialogs2.StringPool.GetString(1402169) + Globals.ParamsMap[Dialogs2.StringPool.GetString(27538)]);
				System.Data.DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, q, new MercatorApi.MercatorSqlParam(Dialogs2.StringPool.GetString(58931), this._exercise, System.Data.SqlDbType.TinyInt), new MercatorApi.MercatorSqlParam(Dialogs2.StringPool.GetString(58946), this._journal, System.Data.SqlDbType.Char), new MercatorApi.MercatorSqlParam(Dialogs2.StringPool.GetString(58963), this._piece));
				if (dataSet == null)
				{
					return null;
				}
				dataSet.Tables[0].TableName = Dialogs2.StringPool.GetString(1238684);
				return dataSet;
			}
		}



		/// <summary>
		/// The header code and label are each sent twice under different keys, followed by two
		/// fixed flags.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, object> ParametersForReport
		{
			get
			{
				System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object>{{Dialogs2.StringPool.GetString(1232098), this.Text},{Dialogs2.StringPool.GetString(1232129), this._headerCode},
					{
						Dialogs2.StringPool.GetString(1232166),
						this._headerLabel
					},
					{
						Dialogs2.StringPool.GetString(1232203),
						this._headerCode
					},
					{
						Dialogs2.StringPool.GetString(1232240),
						this._headerLabel
					},
					{
						Dialogs2.StringPool.GetString(1238731),
						false
					},
					{
						Dialogs2.StringPool.GetString(1238768),
						true
					}};
				return result;
			}
		}



		public RennoRio.Reporting.StandardPrintableFormEnum StandardPrintableFormType
		{
			get
			{
				return RennoRio.Reporting.StandardPrintableFormEnum.JournauxImputations;
			}
		}



		/// <summary>
		/// The form passes itself, so the runner can read DataSourceForReport, ParametersForReport
		/// and StandardPrintableFormType through the printable-form interfaces.
		/// </summary>
		public void PrintPrev(PrintPrevEnum PrintMode)
		{
			RennoRio.Reporting.ReportingStatic.RunStandardReportFromForm(this, PrintMode);
		}



		/// <summary>
		/// Opens or reuses the window for one booking. An open form with the same exercise, journal
		/// and piece is only activated, so one booking never gets two windows.
		/// </summary>
		public static void ShowStatic(int ex, string journal, long piece)
		{
			foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
			{
				if (form is BookingDetailsForm)
				{
					BookingDetailsForm bookingDetailsForm = (BookingDetailsForm)form;
					if (bookingDetailsForm._exercise == ex && bookingDetailsForm._journal == journal && bookingDetailsForm._piece == piece)
					{
						bookingDetailsForm.Activate();
						return;
					}
				}
			}
			string text = Dialogs2.StringPool.GetString(1402194);
			// The extra query text is appended under the same option the Load handler tests, so
			// table 2 exists exactly when the detail table will be read.
			if (Globals.OptionsValue.Contains(Dialogs2.StringPool.GetString(46543)))
			{
				text += Dialogs2.StringPool.GetString(1404286);
			}
			System.Data.DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepData, text, new MercatorApi.MercatorSqlParam(Dialogs2.StringPool.GetString(1405474), ex, System.Data.SqlDbType.TinyInt), new MercatorApi.MercatorSqlParam(Dialogs2.StringPool.GetString(58946), journal, System.Data.SqlDbType.Char), new MercatorApi.MercatorSqlParam(Dialogs2.StringPool.GetString(58963), piece));
			if (dataSet == null)
			{
				return;
			}
			// Journal type 4 with sub-type 3 is shown from the detail table when that table was
			// queried, so it is table 2 that must have rows. Every other case needs rows in table 0,
			// and table 1 must always have at least one row for this check to run.
			bool flag = System.Convert.ToInt32(dataSet.Tables[1].Rows[0][Dialogs2.StringPool.GetString(9782)]) == 4 && System.Convert.ToInt32(dataSet.Tables[1].Rows[0][Dialogs2.StringPool.GetString(27682)]) == 3 && dataSet.Tables.Count > 2;
			if ((!flag && dataSet.Tables[0].Rows.Count == 0) || (flag && dataSet.Tables[2].Rows.Count == 0))
			{
				Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
				return;
			}
			// Trimming happens before the constructor reads header text, so the stored code and
			// label are already trimmed.
			MercatorApi.Api.TrimEndDataSet(dataSet);
			BookingDetailsForm bookingDetailsForm2 = new BookingDetailsForm(ex, journal, piece, dataSet, flag);
			// The new form is shown modeless with Globals.iw as its owner.
			bookingDetailsForm2.Show(Globals.iw);
		}



		/// <summary>
		/// Releases designer components before the base form disposes itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}



		/// <summary>
		/// Designer layout: a top panel holding the title label, above a tree that fills the rest.
		/// The tree has nine columns, matching the cell indices 0 to 8 used when nodes are built.
		/// The Load handler is attached here.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelTop = new System.Windows.Forms.Panel();
			this.labelTitle = new RennoRio._BaseClasses.LabelX();
			this.advTree = new DevComponents.AdvTree.AdvTree();
			this.columnHeader0 = new DevComponents.AdvTree.ColumnHeader();
			this.columnHeader1 = new DevComponents.AdvTree.ColumnHeader();
			this.columnHeader2 = new DevComponents.AdvTree.ColumnHeader();
			this.columnHeader3 = new DevComponents.AdvTree.ColumnHeader();
			this.columnHeader4 = new DevComponents.AdvTree.ColumnHeader();
			this.columnHeader5 = new DevComponents.AdvTree.ColumnHeader();
			this.columnHeader6 = new DevComponents.AdvTree.ColumnHeader();
			this.columnHeader7 = new DevComponents.AdvTree.ColumnHeader();
			this.columnHeader8 = new DevComponents.AdvTree.ColumnHeader();
			this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
			this.elementStyle = new DevComponents.DotNetBar.ElementStyle();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.advTree).BeginInit();
			base.SuspendLayout();
			this.panelTop.Controls.Add(this.labelTitle);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = Dialogs2.StringPool.GetString(24775);
			this.panelTop.Size = new System.Drawing.Size(729, 36);
			this.panelTop.TabIndex = 0;
			this.labelTitle.BackgroundStyle.Class = "";
			this.labelTitle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelTitle.Location = new System.Drawing.Point(17, 7);
			this.labelTitle.Name = Dialogs2.StringPool.GetString(1405481);
			this.labelTitle.Size = new System.Drawing.Size(261, 23);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = Dialogs2.StringPool.GetString(725100);
			this.advTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
			this.advTree.AllowDrop = true;
			this.advTree.BackColor = System.Drawing.SystemColors.Window;
			this.advTree.BackgroundStyle.Class = Dialogs2.StringPool.GetString(586908);
			this.advTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.advTree.Columns.Add(this.columnHeader0);
			this.advTree.Columns.Add(this.columnHeader1);
			this.advTree.Columns.Add(this.columnHeader2);
			this.advTree.Columns.Add(this.columnHeader3);
			this.advTree.Columns.Add(this.columnHeader4);
			this.advTree.Columns.Add(this.columnHeader5);
			this.advTree.Columns.Add(this.columnHeader6);
			this.advTree.Columns.Add(this.columnHeader7);
			this.advTree.Columns.Add(this.columnHeader8);
			this.advTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advTree.Location = new System.Drawing.Point(0, 36);
			this.advTree.Name = Dialogs2.StringPool.GetString(586935);
			this.advTree.NodesConnector = this.nodeConnector;
			this.advTree.NodeStyle = this.elementStyle;
			this.advTree.PathSeparator = Dialogs2.StringPool.GetString(586950);
			this.advTree.Size = new System.Drawing.Size(729, 296);
			this.advTree.Styles.Add(this.elementStyle);
			this.advTree.TabIndex = 1;
			this.advTree.Text = Dialogs2.StringPool.GetString(586953);
			this.columnHeader0.Name = Dialogs2.StringPool.GetString(1405506);
			this.columnHeader0.Width.Absolute = 30;
			this.columnHeader1.Name = Dialogs2.StringPool.GetString(991587);
			this.columnHeader1.SortingEnabled = false;
			this.columnHeader1.Text = Dialogs2.StringPool.GetString(318608);
			this.columnHeader1.Width.Absolute = 85;
			this.columnHeader2.Name = Dialogs2.StringPool.GetString(991614);
			this.columnHeader2.SortingEnabled = false;
			this.columnHeader2.Width.Absolute = 34;
			this.columnHeader3.Name = Dialogs2.StringPool.GetString(1405533);
			this.columnHeader3.SortingEnabled = false;
			this.columnHeader3.Text = Dialogs2.StringPool.GetString(1397884);
			this.columnHeader3.Width.Absolute = 85;
			this.columnHeader4.Name = Dialogs2.StringPool.GetString(1405560);
			this.columnHeader4.SortingEnabled = false;
			this.columnHeader4.Width.Absolute = 34;
			this.columnHeader5.Name = Dialogs2.StringPool.GetString(1405587);
			this.columnHeader5.SortingEnabled = false;
			this.columnHeader5.Text = Dialogs2.StringPool.GetString(353387);
			this.columnHeader5.Width.Absolute = 180;
			this.columnHeader6.Name = Dialogs2.StringPool.GetString(1405614);
			this.columnHeader6.SortingEnabled = false;
			this.columnHeader6.Text = Dialogs2.StringPool.GetString(1235571);
			this.columnHeader6.Width.Absolute = 90;
			this.columnHeader7.Name = Dialogs2.StringPool.GetString(1405641);
			this.columnHeader7.SortingEnabled = false;
			this.columnHeader7.Text = Dialogs2.StringPool.GetString(1175701);
			this.columnHeader7.Width.Absolute = 90;
			this.columnHeader8.Name = Dialogs2.StringPool.GetString(1405668);
			this.columnHeader8.SortingEnabled = false;
			this.columnHeader8.Width.Absolute = 35;
			this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
			this.elementStyle.Class = "";
			this.elementStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.elementStyle.Name = Dialogs2.StringPool.GetString(587077);
			this.elementStyle.TextColor = System.Drawing.SystemColors.ControlText;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(729, 332);
			base.Controls.Add(this.advTree);
			base.Controls.Add(this.panelTop);
			base.Name = Dialogs2.StringPool.GetString(1405695);
			this.Text = Dialogs2.StringPool.GetString(1405695);
			base.Load += new System.EventHandler(this.BookingDetailsForm_Load);
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.advTree).EndInit();
			base.ResumeLayout(false);
		}

	}
}
