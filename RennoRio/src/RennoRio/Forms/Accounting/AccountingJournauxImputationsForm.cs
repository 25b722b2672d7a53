/*
 * Shows accounting journal entries as a three-level tree and lets the user copy, export, print or
 * re-display their amounts in another currency. ShowStatic asks for documents and a period range,
 * runs the query, can merge duplicate rows, and then opens the form on the resulting table. The
 * form's Load handler calls Create, which walks the rows in order and builds a node for each
 * document type, journal and entry number, with one leaf per imputation row. After a set number of
 * entries it stops at an entry boundary and adds a PageContinuationNode; double-clicking that node
 * calls Create again from the saved row. Every leaf is also kept in m_ListNodes, so AdjustCurrency
 * can rewrite its amount cells when the currency menu changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;

using MercatorApi;

using RennoRio;
using RennoRio.Interfaces;
using RennoRio.Reporting;

using Dialogs2;


namespace RennoRio.Forms.Accounting
	{
	/// <summary>
	/// Journaux avec le détail des imputations desquels ils sont constitués
	/// </summary>
	public class AccountingJournauxImputationsForm : _BaseClasses.BaseForm,
		IPrintableForm,
		IStandardPrintableForm,
		IExchangeEmit
		{
		#region Champs

		/// <summary>
		/// Limit on entry (third-level) nodes per Create pass; once the count passes this value,
		/// the tree stops at the next entry boundary.
		/// </summary>
		private const int MAX_LINES_PER_BOOK = 500;

		/// <summary>
		/// Source rows, read in order by Create; groups form from consecutive runs of equal type,
		/// journal and number keys. Report, copy and export all read from it.
		/// </summary>
		private DataTable m_DataTable;
		/// <summary>
		/// Cache for GetDataTableToCopy; built on the first copy or export and returned unchanged
		/// afterwards.
		/// </summary>
		private DataTable m_DataTableToExportClipBoard;

		/// <summary>
		/// Period ids and labels; they go to the report parameters and, for ids, into the SQL built
		/// by ExchangeEmit.
		/// </summary>
		private	string	m_NumPer1;
		private	string	m_LibPer1;
		private	string	m_NumPer2;
		private	string	m_LibPer2;
		/// <summary>
		/// Value of the dialog's select-all check box; reported as the "affimput" report parameter.
		/// </summary>
		private	bool	m_GroupImput;
		/// <summary>
		/// Extra SQL condition text that ShowStatic built from the selected documents; ExchangeEmit
		/// appends it to its query.
		/// </summary>
		private string m_ComplSql;

		/// <summary>
		/// Three-step gradient for type, journal and entry levels; index 0 is the base color and
		/// each next index is lighter.
		/// </summary>
		private Color[] m_ArrayBackColors;
		private Color[] m_ArrayForeColors;

		/// <summary>
		/// Currency menu items; they act as a radio group, and PageContinuationNode reads their
		/// Checked state to reapply the currency to new nodes.
		/// </summary>
		private MenuItem miCurrentBooking;
		private MenuItem miCurrentBase;
		private MenuItem miCurrentSecondary;

		private ElementStyle stlTypDoc;
		private ElementStyle stlDoc;
		private ElementStyle stlRec;
		private ElementStyle stlCentered;
		private ElementStyle stlNumberRight;

		/// <summary>
		/// Every imputation leaf created so far, across all Create passes; AdjustCurrency rewrites
		/// only these nodes.
		/// </summary>
		private List<DataRowNode2>	m_ListNodes = new List<DataRowNode2>();

		#endregion

		#region Constructeur(s)

		/// <summary>
		/// Keeps the query result and period data for later report and SQL use, then builds the
		/// per-level colors.
		/// </summary>
		public AccountingJournauxImputationsForm( DataTable dt, string titre,
			string numPer1, string libPer1, string numPer2, string libPer2,
			bool groupImput, string complSql ) : base( StringPool.GetString( 1244762 ) )
			{
			m_DataTable	= dt;

			m_NumPer1	= numPer1;
			m_LibPer1	= libPer1;
			m_NumPer2	= numPer2;
			m_LibPer2	= libPer2;
			m_GroupImput= groupImput;
			m_ComplSql  = complSql;

			InitializeComponent();

			tree.LicenseKey	= StringPool.GetString( 22605 );
			Text	= titre;

			// Example: index 0 is (255,226,140), index 1 is that color lightened by 0.09, index 2
			// is index 1 lightened by 0.09 again. The second color is 0.33 lighter only with 3D
			// theme on, else equal, giving a flat fill.
			m_ArrayBackColors	= new Color[3];
			m_ArrayForeColors	= new Color[3];
			for( int i = 0; i < 3; i++ )
				{
				if ( i == 0 )
					m_ArrayBackColors[i] = Color.FromArgb( 255, 226, 140 );
				else
					m_ArrayBackColors[i] = _Divers.LightenColor( m_ArrayBackColors[i-1], 0.09 );

				if ( Globals.Theme3DEnabled )
					m_ArrayForeColors[i] = _Divers.LightenColor( m_ArrayBackColors[i], 0.33 );
				else
					m_ArrayForeColors[i] = m_ArrayBackColors[i];
				}
			}

		#endregion

		#region IStandardPrintableForm - Membres

		/// <summary>
		/// Hands the report a copy of the data in a new DataSet, so the report cannot change
		/// m_DataTable; the report expects the table name "dt1".
		/// </summary>
		public DataSet DataSourceForReport
			{
			get
				{
				DataSet ds	= new DataSet();
				ds.Tables.Add( m_DataTable.Copy() );
				ds.Tables[0].TableName	= "dt1";
				return ds;
				}
			}

		/// <summary>
		/// "affimputb" is always false here; the other values come from the form title and
		/// constructor arguments.
		/// </summary>
		public Dictionary<string,object> ParametersForReport
			{
			get
				{
				return new Dictionary<string,object>
					{
						{"titre",Text},
						{"numdeb1",m_NumPer1},
						{"libdeb1",m_LibPer1},
						{"numfin1",m_NumPer2},
						{"libfin1",m_LibPer2},
						{"affimput",m_GroupImput},
						{"affimputb",false}
					};
				}
			}

		public StandardPrintableFormEnum StandardPrintableFormType
			{
			get{return StandardPrintableFormEnum.JournauxImputations;}
			}

		#endregion

		#region Méthodes d'instance

		#region Méthodes de création de l'arborescence

		/// <summary>
		/// Builds the level styles from the color arrays, sets up the tree, fills it with the first
		/// page, and then adds the context menu.
		/// </summary>
		private void AccountingJournauxImputationsForm_Load( Object sender, EventArgs e )
			{
			#region Style

			stlTypDoc	= new ElementStyle();
			stlTypDoc.Font	= new Font( "Lucida Sans Typewriter", 8.25f, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, (byte)0 );
			stlTypDoc.BackColor	= m_ArrayBackColors[0];
			stlTypDoc.BackColor2	= m_ArrayForeColors[0];
			stlTypDoc.PaddingTop	= 2;
			stlTypDoc.PaddingBottom= 2;

			stlDoc	= new ElementStyle();
			stlDoc.Font	= new Font( "Lucida Sans Typewriter", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0 );
			stlDoc.BackColor	= m_ArrayBackColors[1];
			stlDoc.BackColor2	= m_ArrayForeColors[1];
			stlDoc.PaddingTop	= 2;
			stlDoc.PaddingBottom	= 2;

			stlRec	= new ElementStyle();
			stlRec.Font	= new Font( "Lucida Sans Typewriter", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0 );
			stlRec.BackColor	= m_ArrayBackColors[2];
			stlRec.BackColor2	= m_ArrayForeColors[2];
			stlRec.PaddingTop	= 1;
			stlRec.PaddingBottom= 1;

			stlCentered	= new ElementStyle();
			stlCentered.TextAlignment = eStyleTextAlignment.Center;

			stlNumberRight	= new ElementStyle();
			stlNumberRight.TextAlignment = eStyleTextAlignment.Far;
			#endregion

			#region tree
			// BeginUpdate/EndUpdate wrap the whole first Create pass so the tree redraws once
			// instead of per node.
			tree.BeginUpdate();
			tree.AllowDrop		= false;
			tree.AutoScroll		= false;
			tree.DragDropEnabled	= false;
			tree.DragDropNodeCopyEnabled	= false;
			tree.MultiNodeDragDropAllowed	= false;
			tree.MultiSelect	= false;
			// Sorting is turned off on every column, because the tree order is the data order that
			// the grouping in Create depends on.
			foreach ( DevComponents.AdvTree.ColumnHeader ch in tree.Columns )
				ch.SortingEnabled	= false;

			// Column captions are picked by Globals.Langue from three variants; the two currency
			// headers use Api captions 44 and 45.
			hdr1.Text	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(318576),StringPool.GetString(318591),StringPool.GetString(318608));
			hdr2.Text	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(353372),StringPool.GetString(353387),StringPool.GetString(353387));
			hdrCurrencyBooking.Text	= Api.Iif_langue(Globals.Langue,44);
			hdrCurrencyBase.Text	= Api.Iif_langue(Globals.Langue,45);
			hdr6.Text	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(353499),StringPool.GetString(353506),StringPool.GetString(85732));
			hdr7.Text	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(707975),StringPool.GetString(707990),StringPool.GetString(708011));		// Texte libre

			// Null means the first page: start at row 0 with empty keys and no parent nodes.
			Create( null );
			tree.SelectionFocusAware	= false;
			tree.SelectionBoxStyle	= eSelectionStyle.NodeMarker;
			tree.EndUpdate();
			#endregion

			#region ContextMenu
			MenuItem miCopy			= new MenuItem(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(722107),StringPool.GetString(722126),StringPool.GetString(722159)), new EventHandler(copyAllItemClick));
			MenuItem miExportToFile	= new MenuItem(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(722186),StringPool.GetString(722209),StringPool.GetString(722246)), new EventHandler(exportAllItemClick));
			MenuItem miExpand	= new MenuItem(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(714014),StringPool.GetString(714035),StringPool.GetString(714070)), new EventHandler(expandClick));
			MenuItem miCollapse	= new MenuItem(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(714095),StringPool.GetString(714120),StringPool.GetString(714155)), new EventHandler(collapseClick));

			// Booking currency starts checked, matching the amounts Create writes.
			miCurrentBooking	= new MenuItem(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1238821),StringPool.GetString(1238854),StringPool.GetString(1238883)), new EventHandler(miCurrentBookingClick));
			miCurrentBooking.Checked	= true;
			miCurrentBase		= new MenuItem(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1232309),StringPool.GetString(1232336),StringPool.GetString(1232361)), new EventHandler(miCurrentBaseClick));
			miCurrentSecondary	= new MenuItem(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1232390),StringPool.GetString(1232427),StringPool.GetString(1232454)), new EventHandler(miSecondaryClick));

			tree.ContextMenu = new ContextMenu( new MenuItem[] {
				miCopy, miExportToFile, new MenuItem("-"),
				miExpand, miCollapse, new MenuItem("-"),
				miCurrentBooking, miCurrentBase, miCurrentSecondary
				} );

			// The exchange menu entry is added only when this module check passes.
			if ( _Divers.IsModuleSelnora(StringPool.GetString(60805)) )
				{
				MenuItem miExchangeEmit	= new MenuItem(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1238914),StringPool.GetString(1238969),StringPool.GetString(1239036)), new EventHandler(ExchangeEmitMenuClick));
				tree.ContextMenu.MenuItems.AddRange( new MenuItem[] {new MenuItem("-"), miExchangeEmit} );
				}
			#endregion
			}

		/// <summary>
		/// Adds nodes for rows from the start row onward and keeps the current type, journal and
		/// entry nodes while their key values stay the same. With a continuation node, it takes the
		/// start row, the current keys and the open parent nodes from it, and removes it from the
		/// tree. New rows then attach under the existing groups, and a new group starts only at the
		/// first level whose key differs.
		/// </summary>
		private void Create( PageContinuationNode selectedNode )
			{
			int firstLine = 0, idType	= 0;
			// Starting keys are type 0, a pooled label and number 9999999999; a first row whose
			// key differs from these opens a new group at that level.
			string typeLib	= StringPool.GetString(1235817);
			long numId	= 9999999999;
			Node nodeType = null, nodeDoc = null, nodeRec = null;
			if ( selectedNode != null )
				{
				firstLine	= selectedNode.RowIndex;
				idType	= selectedNode.TypeId;
				typeLib	= selectedNode.LabelKey;
				numId	= selectedNode.NumberKey;
				nodeType	= selectedNode.TypeNode;
				nodeDoc		= selectedNode.LabelNode;
				nodeRec		= selectedNode.NumberNode;
				tree.Nodes.Remove( selectedNode );
				}

			int cpt = 0;
			int idLine = -1;
			// Rows before firstLine were shown by an earlier pass and are skipped by index.
			foreach ( DataRow row in m_DataTable.Rows )
				{
				idLine++;
				if ( idLine < firstLine )
					continue;

				int idTypeData	= Convert.ToInt32(row[StringPool.GetString(9782)]);
				string typeLibData	= row[StringPool.GetString(23601)].ToString();
				long numIdData	= Convert.ToInt64(row[StringPool.GetString(26560)]);

				#region Type doc
				// A new type resets the journal key, so the next check also opens a fresh journal
				// node under the new type node.
				if ( idTypeData != idType ) // nouveau type de doc
					{
					idType	= idTypeData;
					typeLib	= StringPool.GetString(1235817);
					nodeType = new Node(MercatorController.xFunctions.xLibTypeDoc("PHD",idTypeData,Globals.Langue));
					nodeType.Style	= stlTypDoc;
					_Divers.AddCellsToNode(nodeType, 6);
					nodeType.Cells[6].Text	= "";
					int nodeTypeIdx	= tree.Nodes.Add(nodeType);
					nodeType.Expanded	= true;
					}
				#endregion

				#region Doc
				// A new journal resets the number key to the sentinel, so an entry node always
				// opens under a new journal.
				if ( typeLibData != typeLib ) // nouveau journal
					{
					typeLib	= typeLibData;
					numId	= 9999999999;
					nodeDoc = new Node();
					nodeDoc.Style	= stlDoc;
					_Divers.AddCellsToNode(nodeDoc, 6);
					nodeDoc.Cells[0].Text	= row[StringPool.GetString(23601)].ToString();
					nodeDoc.Cells[1].Text	= row[StringPool.GetString(1235828)].ToString();
					nodeDoc.Cells[6].Text	= "";
					int nodeDocIdx	= nodeType.Nodes.Add(nodeDoc);
					nodeDoc.Expanded	= true;
					}
				#endregion

				#region Rec
				// Each new entry node counts toward the page limit and holds a button that opens
				// that entry through ShowBooking.
				if ( numIdData != numId ) // nouveau numéro de doc
					{
					numId	= numIdData;

					nodeRec = new Node();
					nodeRec.Style	= stlRec;
					_Divers.AddCellsToNode(nodeRec, 6);
					nodeRec.Cells[0].Text	= row[StringPool.GetString(26560)].ToString();
					// The date uses the invariant culture with one of two pooled formats chosen by
					// Globals.DateMdyFlag, followed by a pooled separator and another column.
					nodeRec.Cells[1].Text	= Convert.ToDateTime(row[StringPool.GetString(33195)]).ToString(Globals.DateMdyFlag ? StringPool.GetString(446004) : StringPool.GetString(445983), DateTimeFormatInfo.InvariantInfo) + StringPool.GetString(9625) + row[StringPool.GetString(1232294)].ToString();
					nodeRec.Cells[6].Text	= row[StringPool.GetString(30407)].ToString();
					BookingLinkButton btnDetail = new BookingLinkButton(Convert.ToInt32(row[StringPool.GetString(26547)]),row[StringPool.GetString(23601)].ToString(),Convert.ToInt64(row[StringPool.GetString(26560)]),Convert.ToInt32(row[StringPool.GetString(9782)]));
					btnDetail.Click	+= new EventHandler(ShowBooking);
					nodeRec.Cells[2].HostedControl	= btnDetail;

					int nodeRecIdx	= nodeDoc.Nodes.Add(nodeRec);
					nodeRec.Expanded	= true;

					cpt++;
					#endregion

					// On a continuation pass the first new entry node is selected, so the user
					// lands on where the new rows begin.
					if ( cpt == 1 )
						{
						if ( selectedNode != null )
							tree.SelectedNode	= nodeRec;
						}
					}

				// Each imputation leaf keeps its DataRow, so AdjustCurrency can later re-read
				// other amount columns.
				DataRowNode2 nodeImput = new DataRowNode2(row);
				_Divers.AddCellsToNode(nodeImput, 6);

				#region Imputations
				nodeImput.Cells[0].Text	= row[StringPool.GetString(27826)].ToString();
				nodeImput.Cells[1].Text	= row[StringPool.GetString(71970)].ToString();

				int signAustere	= Convert.ToInt32(row[StringPool.GetString(26571)]);
				// The mask is a pooled prefix, plus a pooled separator only when the decimal count
				// is above 0, plus that many repeats of a pooled digit character; with 2, there
				// are two repeats.
				string figMask	= StringPool.GetString(806656) + Api.Iif((signAustere > 0),StringPool.GetString(4744),"") + Api.Replicate(StringPool.GetString(4747),signAustere);
				double mtdMtDev = Convert.ToDouble(row[StringPool.GetString(1239099)]);
				double mtdMtBud = Convert.ToDouble(row[StringPool.GetString(1239116)]);

				nodeImput.Cells[2].Text		= row[StringPool.GetString(360879)].ToString();
				nodeImput.Cells[2].StyleNormal	= stlCentered;

				// An amount that rounds to zero at the row's decimal count leaves its cell empty,
				// so 0.004 with 2 decimals shows nothing.
				if ( Math.Round(mtdMtDev,signAustere) != 0 )
					{
					nodeImput.Cells[3].Text	= Api.Transform( mtdMtDev, figMask );
					nodeImput.Cells[3].StyleNormal	= stlNumberRight;
					}

				if ( Math.Round(mtdMtBud,signAustere) != 0 )
					{
					nodeImput.Cells[4].Text	= Api.Transform( mtdMtBud, figMask );
					nodeImput.Cells[4].StyleNormal	= stlNumberRight;
					}

				// The settlement cell is filled only when that column is neither null nor empty;
				// it joins the value, a pooled separator and the formatted amount.
				if ( row[StringPool.GetString(1239135)] != DBNull.Value && !String.IsNullOrEmpty(row[StringPool.GetString(1239135)].ToString()) )
					{
					nodeImput.Cells[5].Text	= row[StringPool.GetString(1239135)].ToString() + StringPool.GetString(1235817) + Api.Transform(Convert.ToDouble(row[StringPool.GetString(60733)]),figMask);
					}

				nodeImput.Cells[6].Text	= row[StringPool.GetString(30386)].ToString();

				#endregion

				nodeRec.Nodes.Add( nodeImput );
				m_ListNodes.Add(nodeImput);

				nodeImput.Expanded	= true;

				#region limiter le nbr de lignes
				// Once the entry count is above the limit, the loop keeps adding imputation rows
				// until the next row changes type, journal or number. Example: with a limit of
				// 500, entry 501 gets all its lines before the stop. The continuation node stores
				// the next row index, the current keys and the three open nodes, and goes at the
				// root.
				if ( cpt > MAX_LINES_PER_BOOK )
					{
					// On the last row there is no next row, so the loop simply ends with no
					// continuation node.
					if ( idLine < m_DataTable.Rows.Count-1 )
						{
						DataRow r	= m_DataTable.Rows[idLine+1];
						if ( idType != Convert.ToInt32(r[StringPool.GetString(9782)]) || typeLib != r[StringPool.GetString(23601)].ToString() || numId != Convert.ToInt64(r[StringPool.GetString(26560)]) )
							{
							PageContinuationNode nodeMore	= new PageContinuationNode(
								idLine + 1, idType, typeLib, numId, nodeType, nodeDoc, nodeRec );
							int tmp	= tree.Nodes.Add( nodeMore );
							return;
							}
						}
					}
				#endregion
				}
			}

		#endregion

		#region gestion action menu

		/// <summary>
		/// Builds a flat table with captioned columns for clipboard or file export, one row per
		/// source row, with the type shown as its label. Base-currency amounts are rounded to
		/// Globals.DEC_DEV_C, and the others to each row's own decimal count.
		/// </summary>
		private System.Data.DataTable GetDataTableToCopy()
			{
			// The cached table is returned as is, so a later call does not rebuild it.
			if ( m_DataTableToExportClipBoard != null )
				return m_DataTableToExportClipBoard;

			DataTable dtToCopy	= new DataTable( Text );
			dtToCopy.Columns.Add( StringPool.GetString(9782), typeof(string) );
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(720935),StringPool.GetString(720935),StringPool.GetString(720935));
			dtToCopy.Columns.Add( StringPool.GetString(23601), typeof(string) );
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1232277),StringPool.GetString(1055893),StringPool.GetString(24450));
			dtToCopy.Columns.Add( StringPool.GetString(26560), typeof(long) );
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(972175),StringPool.GetString(972180),StringPool.GetString(1239152));
			dtToCopy.Columns.Add( StringPool.GetString(33195), typeof(DateTime) );
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(235054),StringPool.GetString(707964),StringPool.GetString(235054));
			dtToCopy.Columns.Add( StringPool.GetString(1232294), typeof(string) );
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1150092),StringPool.GetString(1150105),StringPool.GetString(1150120));
			dtToCopy.Columns.Add( StringPool.GetString(27826), typeof(string) );
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(318576),StringPool.GetString(318591),StringPool.GetString(318608));
			dtToCopy.Columns.Add( StringPool.GetString(71970), typeof(string) );
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(353372),StringPool.GetString(353387),StringPool.GetString(353387));
			dtToCopy.Columns.Add( StringPool.GetString(360879), typeof(string) );
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(880597),StringPool.GetString(880614),StringPool.GetString(880627));
			dtToCopy.Columns.Add( StringPool.GetString(1239099), typeof(decimal));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= Api.Iif_langue(Globals.Langue,44);
			dtToCopy.Columns.Add( StringPool.GetString(1239116), typeof(decimal));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= Api.Iif_langue(Globals.Langue,45);
			dtToCopy.Columns.Add( StringPool.GetString(60733), typeof(decimal));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(353499),StringPool.GetString(353506),StringPool.GetString(85732));
			dtToCopy.Columns.Add( StringPool.GetString(1239165), typeof(string));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1232309),StringPool.GetString(1232336),StringPool.GetString(1239180));
			dtToCopy.Columns.Add( StringPool.GetString(356393), typeof(decimal));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= Api.Iif_langue(Globals.Langue,44) + StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1232309),StringPool.GetString(1232336),StringPool.GetString(1239180));
			dtToCopy.Columns.Add( StringPool.GetString(26513), typeof(decimal));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= Api.Iif_langue(Globals.Langue,45) + StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1232309),StringPool.GetString(1232336),StringPool.GetString(1239180));
			dtToCopy.Columns.Add( StringPool.GetString(72176), typeof(decimal));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(353499),StringPool.GetString(353506),StringPool.GetString(85732)) + StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1232309),StringPool.GetString(1232336),StringPool.GetString(1239180));
			dtToCopy.Columns.Add( StringPool.GetString(1239135), typeof(string));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(670383),StringPool.GetString(670383),StringPool.GetString(670383));
			dtToCopy.Columns.Add( StringPool.GetString(30386), typeof(string));
			dtToCopy.Columns[dtToCopy.Columns.Count-1].Caption	= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(707975),StringPool.GetString(707990),StringPool.GetString(708011));

			foreach ( DataRow row in m_DataTable.Rows )
				{
				int signAustere	= Convert.ToInt32(row[StringPool.GetString(26571)]);

				DataRow newRow	= dtToCopy.NewRow();
				newRow[StringPool.GetString(9782)]	= MercatorController.xFunctions.xLibTypeDoc("PHD",Convert.ToInt32(row[StringPool.GetString(9782)]),Globals.Langue);
				newRow[StringPool.GetString(23601)]	= row[StringPool.GetString(23601)];
				newRow[StringPool.GetString(26560)]= row[StringPool.GetString(26560)];
				newRow[StringPool.GetString(33195)]= row[StringPool.GetString(33195)];
				newRow[StringPool.GetString(1232294)]	= row[StringPool.GetString(1232294)];
				newRow[StringPool.GetString(27826)]	= row[StringPool.GetString(27826)];
				newRow[StringPool.GetString(71970)]	= row[StringPool.GetString(71970)];
				newRow[StringPool.GetString(360879)]	= row[StringPool.GetString(360879)];
				// This column is the same for every row: a value read from Globals.ParamsMap
				// rather than from the source row.
				newRow[StringPool.GetString(1239165)]	= Globals.ParamsMap[StringPool.GetString(182119)];
				newRow[StringPool.GetString(1239099)]	= System.Math.Round(Convert.ToDecimal(row[StringPool.GetString(1239099)]),signAustere);
				newRow[StringPool.GetString(356393)]= System.Math.Round(Convert.ToDecimal(row[StringPool.GetString(356393)]),Globals.DEC_DEV_C);
				newRow[StringPool.GetString(1239116)]	= System.Math.Round(Convert.ToDecimal(row[StringPool.GetString(1239116)]),signAustere);
				newRow[StringPool.GetString(26513)]= System.Math.Round(Convert.ToDecimal(row[StringPool.GetString(26513)]),Globals.DEC_DEV_C);
				newRow[StringPool.GetString(1239135)]	= row[StringPool.GetString(1239135)];
				newRow[StringPool.GetString(60733)]	= System.Math.Round(Convert.ToDecimal(row[StringPool.GetString(60733)]),signAustere);
				newRow[StringPool.GetString(72176)]= System.Math.Round(Convert.ToDecimal(row[StringPool.GetString(72176)]),Globals.DEC_DEV_C);
				newRow[StringPool.GetString(30386)]	= row[StringPool.GetString(30386)];
				dtToCopy.Rows.Add( newRow );
				}
			m_DataTableToExportClipBoard	= dtToCopy;
			return dtToCopy;
			}

		/// <summary>
		/// The sender is always a BookingLinkButton wired in Create; its stored ids select the
		/// entry to open.
		/// </summary>
		private void ShowBooking( object sender, EventArgs e )
			{
			BookingLinkButton btn	= (BookingLinkButton)sender;
			Globals.MainInstance.ShowBookingExisting( btn.DocumentTypeId, btn.EntryId, btn.Reference, btn.Number, "", "" );
			}

		private void copyAllItemClick(object sender, EventArgs e)
			{
			_Divers.CopyDataTableToClipBoard(GetDataTableToCopy());
			}

		private void exportAllItemClick(object sender, EventArgs e)
			{
			_Divers.ExportDataTableToFile(GetDataTableToCopy());
			}

		private void expandClick(object sender, EventArgs e)
			{
			tree.ExpandAll();
			}

		private void collapseClick(object sender, EventArgs e)
			{
			tree.CollapseAll();
			}

		/// <summary>
		/// The three currency handlers tick only their own item and then rewrite all leaves for
		/// that currency.
		/// </summary>
		private void miCurrentBookingClick(object sender, EventArgs e)
			{
			miCurrentBase.Checked = false;
			miCurrentBooking.Checked = true;
			miCurrentSecondary.Checked	= false;
			AdjustCurrency( VisibleCurrency.Booking );
			}

		private void miCurrentBaseClick(object sender, EventArgs e)
			{
			miCurrentBase.Checked = true;
			miCurrentBooking.Checked = false;
			miCurrentSecondary.Checked	= false;
			AdjustCurrency( VisibleCurrency.Base );
			}

		private void miSecondaryClick(object sender, EventArgs e)
			{
			miCurrentBase.Checked = false;
			miCurrentBooking.Checked = false;
			miCurrentSecondary.Checked	= true;
			AdjustCurrency( VisibleCurrency.Secondary );
			}

		private void ExchangeEmitMenuClick( object sender, EventArgs e )
			{
			ExchangeEmit();
			}

		#endregion

		/// <summary>
		/// Rewrites cells 2 to 5 of every stored leaf for the chosen currency, with a progress bar
		/// sized to the leaf count. Booking uses the row's own decimals and booking columns. Base
		/// uses Globals.DEC_DEV_C with base columns and a ParamsMap currency code. Secondary
		/// formats the base columns through xEuro after a zero test at Globals.DEC_EURO. An amount
		/// cell is written only when its rounded value is non-zero.
		/// </summary>
		private void AdjustCurrency( VisibleCurrency visible )
			{
			Progress.ProgressCreate( m_ListNodes.Count );
			foreach ( DataRowNode2 node in m_ListNodes )
				{
				Progress.ProgressIncrement( 1 );
				DataRow row	= node.row;
				if ( visible == VisibleCurrency.Booking )
					{
					int figAustere	= Convert.ToInt32(row[StringPool.GetString(26571)]);
					string figMask	= StringPool.GetString(806656) + Api.Iif((figAustere > 0),StringPool.GetString(4744),"") + Api.Replicate(StringPool.GetString(4747),figAustere);
					double mtdMtDev = Convert.ToDouble(row[StringPool.GetString(1239099)]);
					double mtdMtBud = Convert.ToDouble(row[StringPool.GetString(1239116)]);
					node.Cells[2].Text	= row[StringPool.GetString(360879)].ToString();

					if ( Math.Round(mtdMtDev,figAustere) != 0 )
						node.Cells[3].Text	= Api.Transform( mtdMtDev, figMask );

					if ( Math.Round(mtdMtBud,figAustere) != 0 )
						node.Cells[4].Text	= Api.Transform( mtdMtBud, figMask );

					// The settlement cell needs both a non-null and a non-empty value, as in
					// Create; the base and secondary branches pair it with the base-currency
					// settled column instead.
					if ( row[StringPool.GetString(1239135)] != DBNull.Value )
						{
						if ( !String.IsNullOrEmpty(row[StringPool.GetString(1239135)].ToString()) )
							node.Cells[5].Text	= row[StringPool.GetString(1239135)].ToString() + StringPool.GetString(1235817) + Api.Transform(Convert.ToDouble(row[StringPool.GetString(60733)]),figMask);
						}
					}
				else if ( visible == VisibleCurrency.Base )
					{
					int figAustere	= Globals.DEC_DEV_C;
					string figMask	= StringPool.GetString(806656) + Api.Iif((figAustere > 0),StringPool.GetString(4744),"") + Api.Replicate(StringPool.GetString(4747),figAustere);
					double mtdMtDevC = Convert.ToDouble(row[StringPool.GetString(356393)]);
					double mtdRlDevC = Convert.ToDouble(row[StringPool.GetString(26513)]);
					node.Cells[2].Text	= Globals.ParamsMap[StringPool.GetString(182119)];

					if ( Math.Round(mtdMtDevC,figAustere) != 0 )
						node.Cells[3].Text	= Api.Transform( mtdMtDevC, figMask );

					if ( Math.Round(mtdRlDevC,figAustere) != 0 )
						node.Cells[4].Text	= Api.Transform( mtdRlDevC, figMask );

					if ( row[StringPool.GetString(1239135)] != DBNull.Value )
						{
						if ( !String.IsNullOrEmpty(row[StringPool.GetString(1239135)].ToString()) )
							node.Cells[5].Text	= row[StringPool.GetString(1239135)].ToString() + StringPool.GetString(1235817) + Api.Transform(Convert.ToDouble(row[StringPool.GetString(72176)]),figMask);
						}
					}
				else if ( visible == VisibleCurrency.Secondary )
					{
					double euDevC = Convert.ToDouble(row[StringPool.GetString(356393)]);
					double euRlDevC = Convert.ToDouble(row[StringPool.GetString(26513)]);
					node.Cells[2].Text	= Globals.ParamsMap[StringPool.GetString(568036)];

					if ( Math.Round(euDevC,Globals.DEC_EURO) != 0 )
						node.Cells[3].Text	= MercatorController.xFunctions.xEuro( euDevC );

					if ( Math.Round(euRlDevC,Globals.DEC_EURO) != 0 )
						node.Cells[4].Text	= MercatorController.xFunctions.xEuro( euRlDevC );

					if ( row[StringPool.GetString(1239135)] != DBNull.Value )
						{
						if ( !String.IsNullOrEmpty(row[StringPool.GetString(1239135)].ToString()) )
							node.Cells[5].Text	= row[StringPool.GetString(1239135)].ToString() + StringPool.GetString(1235817) + MercatorController.xFunctions.xEuro(Convert.ToDouble(row[StringPool.GetString(72176)]));
						}
					}
				}
			Progress.ProgressDestroy();
			}

		#endregion

		#region Méthodes publiques

		/// <summary>
		/// The report itself is run from the data, parameters and type that this form exposes
		/// through IStandardPrintableForm.
		/// </summary>
		public void PrintPrev( PrintPrevEnum PrintMode )
			{
			ReportingStatic.RunStandardReportFromForm( this, PrintMode );
			}

		/// <summary>
		/// Builds SQL text from pooled fragments, both period ids and m_ComplSql, and passes it to
		/// the shared exchange procedure.
		/// </summary>
		public void ExchangeEmit()
			{
			string sql	= StringPool.GetString(1239203) + m_NumPer1 + StringPool.GetString(1239300) + m_NumPer2 + StringPool.GetString(1239337) + m_ComplSql + StringPool.GetString(1239352);
			RennoRio.Forms.Accounting.AccountingProcedures.Procedures.ExchangeEmit(sql);
			}

		#endregion

		#region Méthodes statiques

		/// <summary>
		/// Entry point: checks for rows, asks for documents and a period range, and stops quietly
		/// on cancel, an empty selection or a null period answer. It then builds and runs the
		/// query, can merge duplicates, and opens a non-modal form on the result.
		/// </summary>
		public static void ShowStatic()
			{
			if ( !_Divers.ValidateHasRows() )
				return;

			using ( LibraryDocumentDialog pl = new LibraryDocumentDialog(true) )
				{
				DialogResult dr = pl.ShowDialog( Globals.ScreenWindow );
				if ( pl.DialogResult != DialogResult.OK )
					return;
				if ( pl.SelectedDocuments.Count == 0 )
					return;

				RennoRio._Dialogs.DialogAskComboRet[] aResult	= Dialogs.AskPeriods( 
					_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1232489),StringPool.GetString(1232528),StringPool.GetString(1232569)) );
				if ( aResult	== null )
					return;

				StringBuilder sbSql = new StringBuilder();
				// The SQL begins with a pooled prefix around a ParamsMap value, then one formatted
				// fragment per selected document, with code and description passed through
				// Api.UnquoteSql.
				sbSql.AppendLine( StringPool.GetString(1239413) + Globals.ParamsMap[StringPool.GetString(27538)] + StringPool.GetString(1239452) );
				// Collects one condition per selected document inside a pooled opening and
				// closing, with a pooled separator from the second document on.
				StringBuilder sbComplSql	= new StringBuilder(StringPool.GetString(140014));
				foreach ( LibraryDocumentDialog.SelectedDocument p in pl.SelectedDocuments )
					{
					sbSql.AppendFormat(StringPool.GetString(1232812),Api.UnquoteSql(p.Code),Api.UnquoteSql(p.Description),p.GroupNumber);
					if ( sbComplSql.Length > 1 )
						sbComplSql.Append(StringPool.GetString(578408));
					sbComplSql.Append( String.Format(StringPool.GetString(697794),Api.UnquoteSql(p.Code)) );
					}
				sbComplSql.Append(StringPool.GetString(16911));
				// When the built text equals this pooled value, it is replaced by another pooled
				// condition.
				if ( sbComplSql.ToString() == StringPool.GetString(1239608) )
					sbComplSql	= new StringBuilder(StringPool.GetString(1239613));

				// A pooled SQL block is adjusted by string replacements, one of which inserts the
				// language and the ParamsMap value; the query then ends with a pooled closing
				// line.
				sbSql.Append(StringPool.GetString(1239624).Replace(StringPool.GetString(113273),StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282),6),StringPool.GetString(5503)).Replace(StringPool.GetString(1243874),String.Format(StringPool.GetString(1243905),Globals.Langue,Globals.ParamsMap[StringPool.GetString(27538)])));

				sbSql.AppendLine();
				sbSql.AppendLine(StringPool.GetString(1235244));
				#region SQL

				Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue,4));
				// The two period ids from the dialog go in as Char parameters, not as text in the
				// SQL.
				DataSet ds	= Api.Zselect(Globals.RepDataValue,sbSql.ToString(),
					new MercatorApi.MercatorSqlParam(StringPool.GetString(1235313),aResult[0].Id,SqlDbType.Char),
					new MercatorApi.MercatorSqlParam(StringPool.GetString(414997),aResult[1].Id,SqlDbType.Char)
					);
				
				// A null DataSet closes the wait window and returns with no message; an empty
				// table shows a stop message instead.
				if ( ds	== null )
					{
					Wait.WaitStatic.WaitClear();
					return;
					}

				if ( ds.Tables[0].Rows.Count == 0 )
					{
					Wait.WaitStatic.WaitClear();
					Dialogs.Stop( Api.Iif_langue(Globals.Langue,7) );
					return;
					}
				#endregion

				Api.TrimEndDataTable(ds.Tables[0]);

				// With select-all, rows sharing all the filter columns are merged into their first
				// match. Nulls in two of those columns are first set to a pooled placeholder so
				// the equality filter can match them, and set back to DBNull at the end.
				if ( pl.SelectAllCheckBox.Checked )
					{
					Wait.WaitStatic.WaitWindow( _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1244016),StringPool.GetString(1244057),StringPool.GetString(1244102)) );

					foreach ( DataRow row in ds.Tables[0].Rows )
						{
						if ( row[StringPool.GetString(1239135)] == DBNull.Value )
							{
							row[StringPool.GetString(1239135)]	= StringPool.GetString(1244157);
							}
						if ( row[StringPool.GetString(61836)] == DBNull.Value )
							{
							row[StringPool.GetString(61836)]	= StringPool.GetString(1244157);
							}
						}

					// Rows to drop are collected here and removed after the loop, because removing
					// rows while a foreach runs over the same collection throws.
					List<DataRow> r	= new List<DataRow>();
					foreach ( DataRow row in ds.Tables[0].Rows )
						{
						// A null in this column marks a row already merged into an earlier one, so
						// it is skipped.
						if ( row[StringPool.GetString(27911)] == DBNull.Value )
							continue;

						#region Recherche d'un doublon
						string vFilter	= String.Format(StringPool.GetString(1244166),
							row[StringPool.GetString(9782)], row[StringPool.GetString(70151)], row[StringPool.GetString(26547)],
							Api.UnquoteSql(row[StringPool.GetString(23601)].ToString()), row[StringPool.GetString(26560)],
							Api.UnquoteSql(row[StringPool.GetString(61836)].ToString()), Api.UnquoteSql(row[StringPool.GetString(1239135)].ToString()),
							row[StringPool.GetString(30352)], Api.UnquoteSql(row[StringPool.GetString(27826)].ToString()));
						DataRow[] rsTabl	= ds.Tables[0].Select(vFilter);
						// The first match keeps the totals; each later match gets the skip marker
						// and joins the removal list.
						if ( rsTabl.Length > 1 )
							{
							double somDiffBase		= 0;
							double somDiffBooking	= 0;
							double somSettledBase	= 0;
							double somSettledBooking= 0;
							double somOther1		= 0;
							double somOther2		= 0;
							bool First	= true;
							foreach ( DataRow line in rsTabl )
								{
								// Differences are summed as (26513 minus 356393) for base and
								// (1239116 minus 1239099) for booking. Example: rows (100, 0) and
								// (0, 30) give 70, so the first row gets 70 in 26513 and 0 in
								// 356393; a total of -70 would put 70 in 356393 instead.
								somDiffBase	+= Convert.ToDouble(line[StringPool.GetString(26513)]) - Convert.ToDouble(line[StringPool.GetString(356393)]);
								somDiffBooking	+= Convert.ToDouble(line[StringPool.GetString(1239116)]) - Convert.ToDouble(line[StringPool.GetString(1239099)]);
								somSettledBase	+= Convert.ToDouble(line[StringPool.GetString(72176)]);
								somSettledBooking	+= Convert.ToDouble(line[StringPool.GetString(60733)]);
								somOther1	+= Convert.ToDouble(line[StringPool.GetString(113837)]);
								somOther2	+= Convert.ToDouble(line[StringPool.GetString(60746)]);

								if ( !First )
									{
									line[StringPool.GetString(27911)]	= DBNull.Value;
									r.Add(line);
									}
								First	= false;
								}

							int signAustere	= Convert.ToInt32(row[StringPool.GetString(26571)]);
							// Blanking this column on the survivor clears the free text, and
							// setting an empty value in the marker column keeps the survivor from
							// being skipped.
							rsTabl[0][StringPool.GetString(30386)]	= "";
							rsTabl[0][StringPool.GetString(27911)]	= "";
							// The sign of the rounded net difference chooses which of the paired
							// columns gets its absolute value; the other is set to 0, and a net of
							// zero leaves both at 0.
							if ( Math.Round(somDiffBase,Globals.DEC_DEV_C) < 0 )
								rsTabl[0][StringPool.GetString(356393)]	= Math.Round(-somDiffBase,Globals.DEC_DEV_C);
							else
								rsTabl[0][StringPool.GetString(356393)]	= 0d;
							if ( Math.Round(somDiffBase,Globals.DEC_DEV_C) > 0 )
								rsTabl[0][StringPool.GetString(26513)]	= Math.Round(somDiffBase,Globals.DEC_DEV_C);
							else
								rsTabl[0][StringPool.GetString(26513)]	= 0d;
							if ( Math.Round(somDiffBooking,signAustere) < 0 )
								rsTabl[0][StringPool.GetString(1239099)]	= Math.Round(-somDiffBooking,signAustere);
							else
								rsTabl[0][StringPool.GetString(1239099)]	= 0d;
							if ( Math.Round(somDiffBooking,signAustere) > 0 )
								rsTabl[0][StringPool.GetString(1239116)]	= Math.Round(somDiffBooking,signAustere);
							else
								rsTabl[0][StringPool.GetString(1239116)]	= 0d;
							rsTabl[0][StringPool.GetString(72176)]	= Math.Round(somSettledBase,Globals.DEC_DEV_C);
							rsTabl[0][StringPool.GetString(113837)]	= Math.Round(somOther1,signAustere);
							rsTabl[0][StringPool.GetString(60733)]	= Math.Round(somSettledBooking,signAustere);
							rsTabl[0][StringPool.GetString(60746)]	= Math.Round(somOther2,signAustere);
							}
						#endregion
						}

					foreach ( DataRow row in r )
						{
						ds.Tables[0].Rows.Remove( row );
						}

					foreach ( DataRow row in ds.Tables[0].Rows )
						{
						if ( row[StringPool.GetString(1239135)].ToString() == StringPool.GetString(1244157) )
							{
							row[StringPool.GetString(1239135)] = DBNull.Value;
							}
						if ( row[StringPool.GetString(61836)].ToString() == StringPool.GetString(1244157) )
							{
							row[StringPool.GetString(61836)]	= DBNull.Value;
							}
						}
					}
				Wait.WaitStatic.WaitClear();

				// The title shows the first period label, and adds the second only when the two
				// period ids differ.
				string dlgCap				= _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1244496),StringPool.GetString(1244537),StringPool.GetString(1244580)) + StringPool.GetString(973938) + aResult[0].Lib +
					(aResult[0].Id != aResult[1].Id ? StringPool.GetString(9625) + aResult[1].Lib : "") + StringPool.GetString(16911);
				#region Form
					{
					// The form opens non-modally over the main window and owns the merged table
					// for its life.
					AccountingJournauxImputationsForm prev	= new AccountingJournauxImputationsForm( ds.Tables[0], dlgCap,
						aResult[0].Id, aResult[0].Lib, aResult[1].Id, aResult[1].Lib, pl.SelectAllCheckBox.Checked, sbComplSql.ToString() );
					prev.Show( Globals.ScreenWindow );
					}
				#endregion
				}
			}

		#endregion

		#region Code généré par le Concepteur Windows Form

		private System.ComponentModel.IContainer components = null;
		private DevComponents.AdvTree.AdvTree tree;
		private DevComponents.AdvTree.ColumnHeader hdr1;
		private DevComponents.AdvTree.ColumnHeader hdr2;
		private DevComponents.AdvTree.NodeConnector nodeConnector;
		private DevComponents.DotNetBar.ElementStyle stl;
		private DevComponents.AdvTree.ColumnHeader hdr3;
		private DevComponents.AdvTree.ColumnHeader hdrCurrencyBooking;
		private DevComponents.AdvTree.ColumnHeader hdrCurrencyBase;
		private DevComponents.AdvTree.ColumnHeader hdr6;
		private DevComponents.AdvTree.ColumnHeader hdr7;

		/// <summary>
		/// Disposes designer components only on an explicit dispose, then lets the base form
		/// release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if (disposing)
				{
				if (components != null)
					{
					components.Dispose();
					}
				}
			base.Dispose( disposing );
			}

		/// <summary>
		/// Designer layout: seven tree columns whose captions, except hdr3, are overwritten by
		/// language-specific text in the Load handler.
		/// </summary>
		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingJournauxImputationsForm));
			this.tree = new DevComponents.AdvTree.AdvTree();
			this.hdr1 = new DevComponents.AdvTree.ColumnHeader();
			this.hdr2 = new DevComponents.AdvTree.ColumnHeader();
			this.hdr3 = new DevComponents.AdvTree.ColumnHeader();
			this.hdrCurrencyBooking = new DevComponents.AdvTree.ColumnHeader();
			this.hdrCurrencyBase = new DevComponents.AdvTree.ColumnHeader();
			this.hdr6 = new DevComponents.AdvTree.ColumnHeader();
			this.hdr7 = new DevComponents.AdvTree.ColumnHeader();
			this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
			this.stl = new DevComponents.DotNetBar.ElementStyle();
			((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
			this.SuspendLayout();
			// 
			// tree
			// 
			this.tree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
			this.tree.AllowDrop = true;
			this.tree.BackColor = System.Drawing.SystemColors.Window;
			// 
			// 
			// 
			this.tree.BackgroundStyle.Class = "TreeBorderKey";
			this.tree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.tree.Columns.Add(this.hdr1);
			this.tree.Columns.Add(this.hdr2);
			this.tree.Columns.Add(this.hdr3);
			this.tree.Columns.Add(this.hdrCurrencyBooking);
			this.tree.Columns.Add(this.hdrCurrencyBase);
			this.tree.Columns.Add(this.hdr6);
			this.tree.Columns.Add(this.hdr7);
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.Location = new System.Drawing.Point(0, 0);
			this.tree.Name = "tree";
			this.tree.NodesConnector = this.nodeConnector;
			this.tree.NodeStyle = this.stl;
			this.tree.PathSeparator = ";";
			this.tree.Size = new System.Drawing.Size(763, 534);
			this.tree.Styles.Add(this.stl);
			this.tree.TabIndex = 3;
			this.tree.Text = "advTree1";
			// 
			// hdr1
			// 
			this.hdr1.Name = "hdr1";
			this.hdr1.SortingEnabled = false;
			this.hdr1.Text = "Comp&te";
			this.hdr1.Width.Absolute = 150;
			// 
			// hdr2
			// 
			this.hdr2.Name = "hdr2";
			this.hdr2.SortingEnabled = false;
			this.hdr2.Text = "Libellé";
			this.hdr2.Width.Absolute = 220;
			// 
			// hdr3
			// 
			this.hdr3.Name = "hdr3";
			this.hdr3.Width.Absolute = 40;
			// 
			// hdrCurrencyBooking
			// 
			this.hdrCurrencyBooking.Name = "hdrCurrencyBooking";
			this.hdrCurrencyBooking.Text = "Devise Rlt";
			this.hdrCurrencyBooking.Width.Absolute = 100;
			// 
			// hdrCurrencyBase
			// 
			this.hdrCurrencyBase.Name = "hdrCurrencyBase";
			this.hdrCurrencyBase.Text = "Budget";
			this.hdrCurrencyBase.Width.Absolute = 100;
			// 
			// hdr6
			// 
			this.hdr6.Name = "hdr6";
			this.hdr6.Text = "Règlement";
			this.hdr6.Width.Absolute = 150;
			// 
			// hdr7
			// 
			this.hdr7.Name = "hdr7";
			this.hdr7.Text = "Libre";
			this.hdr7.Width.Absolute = 150;
			// 
			// nodeConnector
			// 
			this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
			// 
			// stl
			// 
			this.stl.Class = "";
			this.stl.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.stl.Name = "stl";
			this.stl.TextColor = System.Drawing.SystemColors.ControlText;
			// 
			// AccountingJournauxImputationsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(763, 534);
			this.Controls.Add(this.tree);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AccountingJournauxImputationsForm";
			this.Text = "Consultation des imputations du journal XXX du YYY";
			this.Load += new System.EventHandler(this.AccountingJournauxImputationsForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.ResumeLayout(false);

			}

		#endregion

		/// <summary>
		/// Root-level placeholder that holds everything Create needs to resume: the next row index,
		/// the current type, journal and number keys, and the three open parent nodes.
		/// </summary>
		internal class PageContinuationNode : DevComponents.AdvTree.Node
			{
			internal int RowIndex;
			internal int TypeId;
			internal string LabelKey;
			internal long NumberKey;
			internal Node TypeNode;
			internal Node LabelNode;
			internal Node NumberNode;
			public PageContinuationNode( int rowIndex, int typeId, string labelKey, long numberKey, Node typeNode, Node labelNode, Node numberNode )
				{
				RowIndex	= rowIndex;
				TypeId	= typeId;
				LabelKey	= labelKey;
				NumberKey		= numberKey;
				TypeNode	= typeNode;
				LabelNode	= labelNode;
				NumberNode	= numberNode;

				Text	= "";
				Style	= new DevComponents.DotNetBar.ElementStyle();
				Style.Font	= new Font( "Lucida Sans Typewriter", 8.25f, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline, GraphicsUnit.Point, (byte)0 );
				Style.BackColor = System.Drawing.Color.FromArgb( 255, 226, 140 );
				Style.BackColor2 = System.Drawing.Color.FromArgb( 255, 226, 140 );
				Style.PaddingBottom	= 5;
				Style.PaddingTop	= 5;

				_Divers.AddCellsToNode(this, 6);
				// Only cell 1 holds the localized prompt followed by an ellipsis, so the prompt
				// sits under the label column.
				Cells[1].Text = _Divers.Iif_langue(Globals.Langue,StringPool.GetString(1244821),StringPool.GetString(1244858),StringPool.GetString(1244923)) + "...";
				Cells[6].Text = "";
				}

			/// <summary>
			/// Resumes the tree from the saved row. The form is reached as the tree's Parent, since
			/// the tree is docked directly on the form. New leaves are built in booking currency,
			/// so the checked base or secondary view is reapplied; that pass covers all stored
			/// leaves, old and new.
			/// </summary>
			protected override void OnNodeDoubleClick(EventArgs e)
				{
				base.OnNodeDoubleClick (e);

				DevComponents.AdvTree.AdvTree treeControl	= TreeControl;
				AccountingJournauxImputationsForm form	= (AccountingJournauxImputationsForm)treeControl.Parent;
				treeControl.BeginUpdate();
				form.Create( this );
				if ( form.miCurrentBase.Checked )
					form.AdjustCurrency( VisibleCurrency.Base );
				else if ( form.miCurrentSecondary.Checked )
					form.AdjustCurrency( VisibleCurrency.Secondary );
				form.tree.EndUpdate();
				}
			}

		/// <summary>
		/// Bouton d'affichage de la pièce d'une ligne de l'arborescence
		/// </summary>
		private class BookingLinkButton : DevComponents.DotNetBar.ButtonX
			{
			internal int EntryId;
			internal string Reference;
			internal long Number;
			internal int DocumentTypeId;
			public BookingLinkButton( int entryId, string reference, long number, int documentTypeId )
				{
				EntryId		= entryId;
				Reference	= reference;
				Number		= number;
				DocumentTypeId	= documentTypeId;

				this.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
				Image = Resources2._catch;
				Location = new System.Drawing.Point( 1074,464 );
				Size = new System.Drawing.Size( 30,18 );
				Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
				}
			}

		/// <summary>
		/// Currency views selected from the context menu and handled by AdjustCurrency.
		/// </summary>
		private enum VisibleCurrency
			{
			Booking = 0,
			Base = 1,
			Secondary = 2,
			}
		}
	}
