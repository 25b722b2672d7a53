/*
 * Shows a period's performance figures (quantity, amount, margin, margin rate, markup rate,
 * coefficient) as a multi-column tree built from a DataSet. The last row of the first table is the
 * totals root and every other row becomes one of its children. ShowStatic asks for the period and,
 * when configured, a depot, runs the query, appends a computed totals row and opens the form,
 * which onLoad then fills. Expanding a row of Type 1 to 3 swaps its placeholder child for rows
 * fetched with the row's code and the shared date and depot filters. Those rows are inserted into
 * the DataSet right after their parent, so copy, export and report output follow tree order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio._Dialogs;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.Sig;
using RennoRio.Wait;
using RennoRio;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.Reporting;

namespace RennoRio.Forms.Gescom
{
	/// <summary>
	/// Also serves as a report source: the IPrintableForm and IStandardPrintableForm members hand a
	/// copy of the table and a parameter map to ReportingStatic.
	/// </summary>
	public	class	GescomDashboardForm : BaseForm , IPrintableForm , IStandardPrintableForm
	{
		/// <summary>
		/// HtVat or TTC: picks the title suffix and, for TTC, swaps Marges_HT for Marges_TTC in the
		/// generated SQL.
		/// </summary>
		private	DashboardType	type;

		public	DashboardType Type
		{
			get	{ return type; }
		}

		/// <summary>
		/// Sales or Purchases: picks the title suffix under MFD/MFACT, and for Purchases negates
		/// quantities and HT totals in the SQL through ReplaceTokens.
		/// </summary>
		private	DashboardTypeVA	typeVA;

		public	DashboardTypeVA TypeVA
		{
			get	{ return typeVA; }
		}

		/// <summary>
		/// Two entries, start and end; when they are equal the title shows one date and the filter
		/// uses equality instead of BETWEEN.
		/// </summary>
		private	DateTime[]	dates;
		private	string	filt_depo;

		/// <summary>
		/// The first table holds one row per tree node and grows as nodes are expanded. An optional
		/// second table supplies a name for the title.
		/// </summary>
		private	DataSet	ds;

		/// <summary>
		/// Includes the rows added by lazy expansion, in their inserted positions.
		/// </summary>
		public	DataTable DataTable
		{
			get	{ return ds.Tables[0]; }
		}

		public	DevComponents.AdvTree.AdvTree Tree
		{
			get	{ return tree; }
		}

		/// <summary>
		/// Needs a DataSet with at least one table and a dates array of at least two entries,
		/// because both are indexed without checks here and in onLoad.
		/// </summary>
		public	GescomDashboardForm(DashboardType type , DashboardTypeVA typeVA , DataSet ds , DateTime[] dates , string filt_depot)	: base("ssForm")
		{
			this.type = type;
			this.typeVA = typeVA;
			this.ds = ds;
			this.dates = dates;
			this.filt_depo = filt_depot;

			InitializeComponent();
			tree.LicenseKey = "ADVTREE-LICENSE-KEY";

			if (!Globals.DesignModeFlag)
			{
				this.MinimumSize = new System.Drawing.Size(500, 350);
			}


			// The title is built in pieces: base label, sales/purchases word (MFD/MFACT only),
			// HT/TTC marker, the Nom parameter, then the date or "start au end" range.
			this.Text = _Divers.Iif_langue(Globals.Langue , "Tableau de performances" , "Dashboard" , "Tableau de performances");

			if (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MFACT)
			{
				if (typeVA == DashboardTypeVA.Sales)
				{
					this.Text += _Divers.Iif_langue(Globals.Langue , " des Ventes" , " Sales" , " des Ventes");
				} else {
					this.Text += _Divers.Iif_langue(Globals.Langue , " des Achats" , " Purchases" , " des Achats");
				}
			}


			if (type == DashboardType.HtVat)
			{
				this.Text += _Divers.Iif_langue(Globals.Langue , "  (Valeurs HT)" , "  (HT)" , "  (HT)");
			} else {
				this.Text += _Divers.Iif_langue(Globals.Langue , "  (Valeurs TTC)" , "  (TTC)" , "  (TTC)");
			}

			this.Text += " " + Globals.ParamsMap["Nom"] + " ";

			if (dates[0] == dates[1] )
			{
				this.Text += dates[0].ToShortDateString();
			} else {
				this.Text += dates[0].ToShortDateString() + " au " + dates[1].ToShortDateString();
			}

			// Appended only when there are exactly two tables and the second one has a row.
			if (ds.Tables.Count == 2)
			{
				if (ds.Tables[1].Rows.Count > 0)
				{
					this.Text += " (" + ds.Tables[1].Rows[0]["Nom"].ToString() + ")";
				}
			}


			// Four-shade palette indexed by row Type: shade 0 is the base colour and each next
			// shade lightens the previous one by 0.09. With the 3D theme, colorsAlt is a further
			// 0.33 lighter and serves as the gradient's second colour; otherwise both colours
			// match and the fill is flat.
			colors = new Color[4];
			colorsAlt = new Color[4];

			for (int i = 0 ; i < 4 ; i++)
			{
				if (i == 0)
				{
					colors[i] = Color.FromArgb(255, 226, 140);
				} else {
					colors[i] = _Divers.LightenColor(colors[i - 1] , 0.09);
				}
				if (Globals.Theme3DEnabled)
				{
					colorsAlt[i] = _Divers.LightenColor(colors[i], 0.33);
				}
				else
				{
					colorsAlt[i] = colors[i];
				}
			}

			// One shared style that right-aligns every numeric cell of every node.
			estTotaux = new ElementStyle();
			estTotaux.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
		}

		
		private	Color[]	colors;
		private	Color[]	colorsAlt;
		private	ElementStyle	estTotaux;

		


		/// <summary>
		/// Wired to Load in InitializeComponent. Columns 2, 4 and 6 take the first letter of the
		/// header to their right, so column 3 "Ventes HT" gives column 2 the text "Vol.  V".
		/// </summary>
		private	void	onLoad(object o , EventArgs ea)
		{
			tree.BeginUpdate();
            // The designer sets AllowDrop to true; it is turned off here.
            tree.AllowDrop = false;


			tree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue , "Clientèle" , "Customer" , "Clientèle");
			tree.Columns[3].Text = _Divers.Iif_langue(Globals.Langue , "Ventes HT" , "Sales w/o tax" , "Ventes HT");
			tree.Columns[2].Text = _Divers.Iif_langue(Globals.Langue , "Vol. " , "Qty " , "Qte ") + " " + MercatorApi.Api.Left(tree.Columns[3].Text , 1);
			tree.Columns[5].Text = _Divers.Iif_langue(Globals.Langue , "Marge brute " , "Gross Profit " , "Taux de marge " );
			tree.Columns[4].Text = _Divers.Iif_langue(Globals.Langue , "Marge " , "Profit " , "Marge " ) + " " + MercatorApi.Api.Left(tree.Columns[5].Text , 1);
			tree.Columns[7].Text = _Divers.Iif_langue(Globals.Langue , "Coefficient moyen " , "Average result " , "Coefficient Moyen ");
			tree.Columns[6].Text = _Divers.Iif_langue(Globals.Langue , "Taux de Marque " , "Set price margin " , "Taux de marque " ) + " " + MercatorApi.Api.Left(tree.Columns[7].Text , 1);

			// The last row must be the totals row that ShowStatic appends, and it becomes the
			// single top-level node.
			DataRow	dr = ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1];

			DataRowNode	dr_node = createLeafForDataRow(null , dr);


			// Every other row becomes a direct child of the root, whatever its Type; the root is
			// skipped by reference equality.
			foreach (DataRow drr in ds.Tables[0].Rows)
			{
				if (drr == dr)
					continue;

				createLeafForDataRow(dr_node , drr);
			}

			// on ouvre 
			dr_node.Expand();

			// Subscribed only after the root has been expanded, so that Expand call cannot trigger
			// the lazy loader.
			tree.BeforeExpand+=new AdvTreeNodeCancelEventHandler(onNodeBeforeExpand);
			tree.EndUpdate();

			MenuItem	mi_copy = new MenuItem(_Divers.Iif_langue(Globals.Langue , "Copier vers le presse-papier" , "Copy into clipboard" , "Copier vers le presse-papier") , new EventHandler(copyTree));
			MenuItem	mi_export = new MenuItem(_Divers.Iif_langue(Globals.Langue , "Exporter dans un fichier sur disque" , " Export within This file to disk" , "Exporter dans un fichier sur disque") , new EventHandler(exportTree));

			MenuItem	mi_expand = new MenuItem(_Divers.Iif_langue(Globals.Langue , "Déplier toutes les lignes" , "Expand all lines" , "Déplier toutes les lignes") , new System.EventHandler(expand));
			MenuItem	mi_collapse = new MenuItem(_Divers.Iif_langue(Globals.Langue , "Replier toutes les lignes" , "Collapse all lines" , "Replier toutes les lignes") , new System.EventHandler(collapse));

			// The "-" item is a menu separator between the data actions and the expand/collapse
			// actions.
			tree.ContextMenu = new ContextMenu(new MenuItem[]{mi_copy , mi_export , new MenuItem("-") ,  mi_expand , mi_collapse});



			/*************************************************************************************/
			if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IFormLoadCustomizer)
			{
				// Runs last, so a customizer sees the filled tree and the context menu.
				IFormLoadCustomizer	customizer = (IFormLoadCustomizer)Globals.MainInstance.Customizer;
				customizer.FormLoadCustomize(this);
			}
			/*************************************************************************************/
		}

		private	void	onClosed(object o , FormClosedEventArgs ea)
		{
			if (Globals.MainInstance.Customizer != null)
			{ 
				if (Globals.MainInstance.Customizer is IFormClosedCustomizer)
				{
					IFormClosedCustomizer	customizer = (IFormClosedCustomizer)Globals.MainInstance.Customizer;

					customizer.FormClosedCustomize(this);
				}
			}
		}


		/// <summary>
		/// Builds one node from a row and attaches it under parent, or at tree level when parent is
		/// null. Type decides the shade (0 to 3), a lazy placeholder (1 to 3) or a signature button
		/// (9). The row must have Type, Nom, Qte, Montant, Marge, Taux_marge, Taux_marque and Coef,
		/// and Types 1 to 3 also need Code (and Depot for 2 and 3) for expansion.
		/// </summary>
		private	DataRowNode	createLeafForDataRow(Node parent , DataRow dr)
		{
			int type = Convert.ToInt32(dr["Type"]);

			DataRowNode	node = new DataRowNode(dr["Nom"].ToString() , dr);
			// The cells filled below run up to index 7, matching the eight tree columns; cell 1 is
			// left for the signature button.
			_Divers.AddCellsToNode(node , 7);

			// Rows whose Type is beyond the palette, such as the fetched child rows of Type 4, 5
			// or 9, keep the tree's default node style.
			if (type < colors.Length)
			{
				node.Style = new DevComponents.DotNetBar.ElementStyle();
				node.Style.BackColor = colors[type];
				node.Style.BackColor2 = colorsAlt[type]; 
			}

			node.Cells[2].Text = MercatorApi.Api.Transform(Convert.ToDouble(dr["Qte"]) , Globals.PictQ);
			node.Cells[3].Text = MercatorApi.Api.Transform(Convert.ToDouble(dr["Montant"]) , Globals.PictBase);
			node.Cells[4].Text = MercatorApi.Api.Transform(Convert.ToDouble(dr["Marge"]) , Globals.PictQ);
			node.Cells[5].Text = MercatorApi.Api.Transform(Convert.ToDouble(dr["Taux_marge"]) , Globals.PictBase);
			node.Cells[6].Text = MercatorApi.Api.Transform(Convert.ToDouble(dr["Taux_marque"]) , Globals.PictQ);
			node.Cells[7].Text = MercatorApi.Api.Transform(Convert.ToDouble(dr["Coef"]) , Globals.PictBase);

			for (int i = 2 ; i <= 7 ; i++ )
				node.Cells[i].StyleNormal = estTotaux;



			if (parent == null)
			{
				tree.Nodes.Add(node);
			} else {
				parent.Nodes.Add(node);
			}


			// The empty child tagged "fakenode" shows the expand sign; onNodeBeforeExpand
			// recognises it by that tag and replaces it with real rows.
			if (type >= 1 && type <= 3 )
			{
				Node	temp = new Node("");
				temp.Tag = "fakenode";

				node.Nodes.Add(temp);
			}
			else if (type == 9)
			{
				// The button keeps Code_tiers so sig can open the stock view for that code.
				SignatureButton button = new SignatureButton(dr["Code_tiers"].ToString());

				node.Cells[1].HostedControl = button;
				button.Click+=new System.EventHandler(sig);
			}

			return	node;
		}

		/// <summary>
		/// Opens the stock module's view, puts focus on its first StockInterro control and passes
		/// this form's type, period and depot to it. A null form shows an error; a form without
		/// that control is left as is.
		/// </summary>
		private	void	sig(object o , EventArgs ea)
		{
			SignatureButton	tb = (SignatureButton)o;

			SigBase	sigm = _SigsStatic.SigByModule(_SigEnum.STOCK);
			SigForm sf = Globals.MainInstance.ShowSigInThread(sigm , tb.ObjectId);
			if (sf  == null)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue , "Impossible d'afficher la demande de prix." , "Impossible to display the price request." , "Impossible d'afficher la demande de prix."));
				return;
			}

			List<Control>	l;

			l = sf.FindMovableControlsByType(typeof(StockInterro));

			if (l.Count == 0)
				return;
               
			StockInterro	si = (StockInterro)l[0];

			_Divers.SuperFocus(si);

			si.ApplyDashboardSelection(typeVA , dates , filt_depo);
		}

		/// <summary>
		/// Loads children only when the node's sole child is the placeholder, so later expansions
		/// do not query again. The placeholder is cleared before the query, so a failed or empty
		/// result leaves the node with no children for good.
		/// </summary>
		private	void	onNodeBeforeExpand(object o ,AdvTreeNodeCancelEventArgs ea)
		{
			if (ea.Node.Nodes.Count == 1 && ea.Node.Nodes[0].Tag is string && ea.Node.Nodes[0].Tag.ToString() == "fakenode" ) 
			{
				ea.Node.Nodes.Clear();

				DataRow	dr = ((DataRowNode)ea.Node).dataRow;

				int type = Convert.ToInt32(dr["Type"]);

				StringBuilder	sb = new StringBuilder();
				// @provenance is always taken from the expanded row's Code.
				List<MercatorSqlParam> sql_params = new List<MercatorSqlParam>();

				sql_params.Add(new MercatorSqlParam("@provenance",dr["Code"], SqlDbType.Char));
				// Type 1 yields Type 4 rows by provenance, Type 2 yields Type 5 rows by
				// sub-family, and Type 3 yields Type 9 rows by seller. Each of the first two
				// unions ungrouped rows with rows grouped by regroupement. None of these child
				// types gets a placeholder, so the drill-down stops there.
				if (type == 1)
				{
					sb.AppendLine("select vp.Nom_Provenance AS Nom , Provenance AS Code , sum(Ventes_totalHT) as Montant , sum(Qte_vendue) as Qte , sum(Marges_HT) / nullif(sum(Qte_vendue),0)   as Marge , sum(Marges_HT) / nullif(sum(Ventes_totalHT),0) as Taux_marge , sum(Ventes_totalTTC) / nullif(sum(Ventes_totalHT),0)  as Coef , sum(Marges_HT) / nullif(sum(Qte_vendue),0) * 100 / nullif(sum(Ventes_totalTTC),0)  as Taux_marque ,    4 as Type , '' as Depot");
					sb.AppendFormat("from Stats_Ventes_Provenances left JOIN V_Depots vp on vp.Code_Depot = Stats_Ventes_Provenances.Provenance ", Globals.Langue);
					// appendDateFilter runs twice in this query; its duplicate check keeps @date1,
					// @date2 and @depot from being added twice to the same list.
					appendDateFilter(sb , sql_params);
					sb.AppendLine(" and code_regroupement is null group by vp.Nom_Provenance , Provenance");
					sb.AppendLine(" Union");
					sb.Append("select v.code_regroupement + ' - ' + RP.nom_regroupement AS Nom , v.code_regroupement AS Code , sum(Ventes_totalHT) as Montant , sum(Qte_vendue) as Qte , sum(Marges_HT) / nullif(sum(Qte_vendue),0)    as Marge , sum(Marges_HT) / nullif(sum(Ventes_totalHT),0) as Taux_marge , sum(Ventes_totalTTC) / nullif(sum(Ventes_totalHT),0)  as Coef , sum(Marges_HT) / nullif(sum(Qte_vendue),0) * 100 / nullif(sum(Ventes_totalTTC),0)  as Taux_marque ,    4 as Type , '' as Depot from Stats_Ventes_Provenances left JOIN V_Depots vp on vp.Code_Depot = Stats_Ventes_Provenances.Provenance left join V_regroupement as v on v.code_article = Ventes_code_article left join V_regroupement_principal as RP on RP.code_regroupement = v.code_regroupement ");
					appendDateFilter(sb , sql_params);
					sb.AppendLine(" and code_regroupement is not null and Provenance = @provenance and ventes_mvt_type in (0,4) and ventes_remise_net_net > -1 And ventes_remise_net_net < 2 group by v.code_regroupement , RP.nom_regroupement order by Nom");
				} else if (type == 2) {
					sql_params.Add(new MercatorSqlParam("@depot_parent" , dr["Depot"] , SqlDbType.Char));
					sb.AppendLine("select sf.Sous_famille_libelle AS Nom , Clientele_sous_famille AS Code , sum(Ventes_totalHT) as Montant , sum(Qte_vendue) as Qte , sum(Marges_HT) / nullif(sum(Qte_vendue),0)   as Marge , sum(Marges_HT) / nullif(sum(Ventes_totalHT),0) as Taux_marge , sum(Ventes_totalTTC) / nullif(sum(Ventes_totalHT),0)  as Coef , sum(Marges_HT) / nullif(sum(Qte_vendue),0) * 100 / nullif(sum(Ventes_totalTTC),0)  as Taux_marque ,    5 as Type , '' as Depot");
					sb.AppendFormat("from Stats_Ventes_Sous_familles left JOIN Sous_Familles sf on sf.Code_sous_famille = Stats_Ventes_Sous_familles.Clientele_sous_famille ", Globals.Langue);
					appendDateFilter(sb , sql_params);
					sb.AppendLine(" and code_regroupement is null group by sf.Sous_famille_libelle , Clientele_sous_famille");
					sb.AppendLine(" Union");
					sb.Append(" select v.code_regroupement + ' - ' + RP.nom_regroupement AS Nom , v.code_regroupement AS Code , sum(Ventes_totalHT) as Montant , sum(Qte_vendue) as Qte , sum(Marges_HT) / nullif(sum(Qte_vendue),0)   as Marge , sum(Marges_HT) / nullif(sum(Ventes_totalHT),0) as Taux_marge , sum(Ventes_totalTTC) / nullif(sum(Ventes_totalHT),0)  as Coef , sum(Marges_HT) / nullif(sum(Qte_vendue),0) * 100 / nullif(sum(Ventes_totalTTC),0)  as Taux_marque ,    5 as Type , '' as Depot from Stats_Ventes_Sous_familles left join V_regroupement as v on v.code_article = Ventes_code_article left join V_regroupement_principal as RP on RP.code_regroupement = v.code_regroupement ");
					appendDateFilter(sb , sql_params);
					sb.AppendLine(" and code_regroupement is not null and Provenance = @provenance and ventes_mvt_type in (0,4) and ventes_remise_net_net > -1 And ventes_remise_net_net < 2 group by v.code_regroupement , RP.nom_regroupement order by Nom");
				} else if (type == 3) {
					sql_params.Add(new MercatorSqlParam("@depot_parent" , dr["Depot"] , SqlDbType.Char));
					sql_params.Add(new MercatorSqlParam("@code_parent" , dr["Code"] , SqlDbType.Char));
					sb.AppendFormat("select Vendeur AS Nom , Clientele_vendeur AS Code , sum(Ventes_totalHT) as Montant , sum(Qte_vendue) as Qte , sum(Marges_HT) / nullif(sum(Qte_vendue),0)   as Marge , sum(Marges_HT) / nullif(sum(Ventes_totalHT),0) as Taux_marge , sum(Ventes_totalTTC) / nullif(sum(Ventes_totalHT),0)  as Coef , sum(Marges_HT) / nullif(sum(Qte_vendue),0) * 100 / nullif(sum(Ventes_totalTTC),0)  as Taux_marque ,    9 as Type , '' as Depot from Stats_Ventes_vendeurs ", Globals.Langue);
					appendDateFilter(sb , sql_params);
					sb.AppendLine("group by Vendeur , Clientele_vendeur order by Nom");
				}

				// The replacement reaches the date-filtered parts built so far.
				if (this.type == DashboardType.TTC)
				{
					sb.Replace("Marges_HT" , "Marges_TTC");
				}

				if (typeVA == DashboardTypeVA.Purchases)
				{
					// pour achats
					ReplaceTokens(sb);
				}

				string	query = sb.ToString() + string.Format(" select -11 AS Depot , '{1}' AS Nom ,  {0} AS Code , sum(ventes_totalHt) AS Montant , sum(Qte_vendue) as Qte , sum(Marges_HT) / sum(Qte_vendue)   as Marge , sum(Marges_HT) / nullif(sum(Ventes_totalHT),0) as Taux_marge , sum(Ventes_totalTTC) / nullif(sum(Ventes_totalHT),0)  as Coef , sum(Marges_HT) / nullif(sum(Qte_vendue),0) * 100 / nullif(sum(Ventes_totalTTC),0)  as Taux_marque ,    12 as Type , '' AS Depot from stats_Ventes_Gescom " , typeVA , this.type);

				// A customizer gets the final SQL text after every substitution, just before
				// execution.
				if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
				{
					query = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(query);
				}

				DataSet	ds = Api.Zselect(Globals.RepDataValue , query , sql_params);

				if (ds == null || ds.Tables[0].Rows.Count == 0)
					return;

				// on skinner les char(x)
				Api.TrimEndDataTable(ds.Tables[0]);

				// Each fetched row is inserted right after the one before it, so children keep
				// query order just below their parent. With the parent at index 3, they land at 4,
				// 5 and so on; a parent in the last position gets them appended.
				int	index = Api.DataRowIndexInDataTable(dr);


				foreach (DataRow dr_suite in ds.Tables[0].Rows)
				{
					// A row created from this form's own table keeps the displayed schema; it is
					// reset and then filled from the fetched row.
					DataRow	new_dr = this.ds.Tables[0].NewRow();
					Api.DataRowResetContent(new_dr);

					Api.DataRowMerge(new_dr , dr_suite);

					if (index + 1 < this.ds.Tables[0].Rows.Count)
					{
						this.ds.Tables[0].Rows.InsertAt(new_dr , index + 1);
					} else {
						this.ds.Tables[0].Rows.Add(new_dr);
					}

					index++;

					DataRowNode node = createLeafForDataRow(ea.Node , new_dr);
				}
			}
		}

		private	void	appendDateFilter(StringBuilder sb , List<MercatorSqlParam> sql_params)
		{
			if (dates[0] != dates[1] )
			{
				sb.Append("where Date_jour between @date1 And @date2 ");

				if (!already_parameterized(sql_params , "@date1"))
				{
					sql_params.Add(new MercatorSqlParam("@date1" , dates[0]));
				}
				if (!already_parameterized(sql_params , "@date2"))
				{
					sql_params.Add(new MercatorSqlParam("@date2" , dates[1]));
				}
			} else {
				sb.Append("where Date_jour = @date1 ");
				if (!already_parameterized(sql_params , "@date1"))
				{
					sql_params.Add(new MercatorSqlParam("@date1" , dates[0]));
				}
			}

			if (!string.IsNullOrEmpty(filt_depo))
			{
				sb.Append(" and Code_depot = @depot ");
				if (!already_parameterized(sql_params , "@depot"))
				{
					// Char of length 10, the same declaration ShowStatic uses for @depot.
					sql_params.Add(new MercatorSqlParam("@depot" , filt_depo , SqlDbType.Char , 10));
				}
			}
		}

		/// <summary>
		/// Linear search with an exact, case-sensitive match on the parameter name.
		/// </summary>
		private	bool already_parameterized(List<MercatorSqlParam> sql_params , string param_name)
		{
			foreach (MercatorSqlParam msp in sql_params)
			{
				if (msp.pSql.ParameterName == param_name)
				{
					return	true;
				}
			}

			return	false;
		}





		/// <summary>
		/// Works on a copy, so dropping the Depot and Code columns does not touch the table behind
		/// the tree. Captions come from the column headers as relabelled in onLoad.
		/// </summary>
		private	DataTable	getDataForExport()
		{
			DataTable	dt = ds.Tables[0].Copy();

			dt.Columns.Remove("Depot");
			dt.Columns.Remove("Code");

			dt.Columns[ "Nom" ].Caption = colNom.Text;
            dt.Columns["Montant"].Caption = colMontant.Text;
            dt.Columns["Taux_marge"].Caption = colTauxMarge.Text;
            dt.Columns["Coef"].Caption = colCoef.Text;
            dt.Columns["Qte"].Caption = colQte.Text;
            dt.Columns["Marge"].Caption = colMarge.Text;
            dt.Columns["Taux_marque"].Caption = colTauxMarque.Text;

            return dt;
        }

        private void copyTree(object o, EventArgs ea)
        {
            _Divers.CopyDataTableToClipBoard(getDataForExport());
        }

        private void exportTree(object o, EventArgs ea)
        {
            _Divers.ExportDataTableToFile(getDataForExport());
        }


        private void expand(object o, EventArgs ea)
        {
            tree.ExpandAll();
        }

        private void collapse(object o, EventArgs ea)
        {
            tree.CollapseAll();
        }





        /// <summary>
        /// Only the first table is copied, renamed "Dashboard"; the optional second table is not
        /// included.
        /// </summary>
        public	DataSet	DataSourceForReport
		{
			get
			{
				DataSet	ds = new DataSet();

				ds.Tables.Add(this.ds.Tables[0].Copy());

                ds.Tables[0].TableName = "Dashboard";

				return	ds;
			}
		}

        /// <summary>
        /// Enum values are passed by name, so renaming a DashboardType or DashboardTypeVA member
        /// changes what the report receives. subTitle is the window title built in the constructor.
        /// </summary>
        public	Dictionary<string,object>	ParametersForReport
        {
            get
            {
                Dictionary<string,object>	dico = new Dictionary<string,object>();

                dico.Add("DashboardType" , type.ToString());
                dico.Add("DashboardTypeVA" , typeVA.ToString());
                dico.Add("depo" , Api.IsNull(filt_depo , ""));
                dico.Add("date1" , dates[0]);
                dico.Add("date2" , dates[1]);
                dico.Add("subTitle" , Text);

                return	dico;
            }
        }


		public	StandardPrintableFormEnum StandardPrintableFormType
		{
			get
			{
				return	StandardPrintableFormEnum.Dashboard;
			}
		}

		public	void PrintPrev(PrintPrevEnum PrintMode)
		{
			ReportingStatic.RunStandardReportFromForm(this , PrintMode);
		}


        /// <summary>
        /// Returns without a message for users flagged Est_limite. Cancelling the date prompt or
        /// the depot prompt also ends the call.
        /// </summary>
        public	static	void	ShowStatic(DashboardType type , DashboardTypeVA typeVA)
        {
			if (Convert.ToBoolean(Globals.CurrentUser["Est_limite"]))
			{
				return;
			}
			
			DateTime[]	dates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue , "Choisissez la période" , "Choose the period" , "Choisissez la période") , DateTime.Today , DateTime.Today);

			if (dates == null)
				return;


			List<MercatorSqlParam> sql_params = new List<MercatorSqlParam>();
			// The batch opens with a select on bon_livraison rows of the period with Valide = 0,
			// limited to the depot when one is chosen.
			StringBuilder sb = new StringBuilder("select 1 From bon_livraison where");
			
			if (dates[0] != dates[1] )
			{
				sb.Append(" Date_livraison between @date1 And @date2 ");

				sql_params.Add(new MercatorSqlParam("@date1" , dates[0]));
				sql_params.Add(new MercatorSqlParam("@date2" , dates[1]));
			} else {
				sb.Append(" Date_livraison = @date1 ");
				sql_params.Add(new MercatorSqlParam("@date1" , dates[0]));
			}
			sb.Append(" and Valide = 0 ");

			string	filt_depo = null;			

			// The depot prompt appears only when this parameter equals "DEPOT". An empty Id means
			// all depots and leaves filt_depo null.
			if (Globals.ParamsMap["SYSTEM_HTA_Vendeur_default"] == "DEPOT" )
			{
				DialogAskComboRet	dacr = Dialogs.AskDepot(_Divers.Iif_langue( Globals.Langue , "Choisissez le dépot, ou Ok pour tous." , "Choose the warehouse, or Ok for all." , "Choisissez le dépot, ou Ok pour tous.") , Globals.DepotDefCustom , true);

				if (dacr == null)
					return;

				if (dacr.Id != "")
				{
					sb.Append(" and Code_depot = @depot ");

					sql_params.Add(new MercatorSqlParam("@depot" , dacr.Id , SqlDbType.Char , 10));

					filt_depo = dacr.Id;
				}
			}

			// Any existing temp table is dropped first, and it is refilled from
			// Tab_ventes_500_primaires only when a depot was chosen.
			sb.AppendLine(" IF object_id('tempdb..#Tab_ventes_500_primaires') IS NOT NULL BEGIN DROP TABLE #Tab_ventes_500_primaires end");

			if (!string.IsNullOrEmpty(filt_depo))
			{
				sb.Append("begin select * into #Tab_ventes_500_primaires from Tab_ventes_500_primaires end ");
			}

			if (type == DashboardType.TTC)
			{
				sb.Replace("Marges_HT" , "Marges_TTC");
			}

			if (typeVA == DashboardTypeVA.Purchases)
			{
				ReplaceTokens(sb);
			}

			string	query = sb.ToString() + string.Format("select * from {0} ", typeVA , type);


			if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
			{
				query = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(query);
			}


			// The wait window stays up during the query and is cleared on every exit path that
			// follows.
			WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue , 4));

            DataSet	ds = Api.Zselect(Globals.RepDataValue , query , sql_params);

			if (ds == null)
			{
				WaitStatic.WaitClear();
				return;
			}

			Api.TrimEndDataSet(ds);

			if (ds.Tables[0].Rows.Count == 0)
			{
				WaitStatic.WaitClear();
				Dialogs.Stop(Api.Iif_langue(Globals.Langue , 7));
				return;
			}

			// Totals row with Type 0, so the root gets the first shade, no placeholder and no
			// button. Every measure, rates and coefficient included, is a plain column sum: two
			// rows with Taux_marge 0.2 and 0.3 give 0.5.
			DataRow	new_dr = ds.Tables[0].NewRow();
			Api.DataRowResetContent(new_dr);
			new_dr["Type"] = 0;
			new_dr["Code"] = "SIGTOTAL";
			new_dr["Nom"] = _Divers.Iif_langue(Globals.Langue , "SIGTOTAL" , "Totals" , "Totaux");
			new_dr["Montant"] = ds.Tables[0].Compute("sum(montant)" , "");
			new_dr["Taux_marge"] = ds.Tables[0].Compute("sum(taux_marge)" , "");
			new_dr["Coef"] = ds.Tables[0].Compute("sum(coef)" , "");
			new_dr["Qte"] = ds.Tables[0].Compute("sum(qte)" , "");
			new_dr["Marge"] = ds.Tables[0].Compute("sum(marge)" , "");
			new_dr["Taux_marque"] = ds.Tables[0].Compute("sum(taux_marque)" , "");

			// Added last because onLoad takes the last row as the root.
			ds.Tables[0].Rows.Add(new_dr);

			WaitStatic.WaitClear();

			// Shown modeless, owned by the main screen window.
			GescomDashboardForm	f_temp = new GescomDashboardForm(type , typeVA , ds , dates , filt_depo);
			f_temp.Show(Globals.ScreenWindow);
		}



        /// <summary>
        /// StringBuilder.Replace is ordinal and case-sensitive and hits every occurrence, so
        /// "sum(Qte_vendue)" becomes "sum(-Qte_vendue)" while spellings in other casings stay
        /// unchanged.
        /// </summary>
        internal	static	void	ReplaceTokens(StringBuilder sb)
        {
            sb.Replace("Qte_vendue" , "-Qte_vendue");
            sb.Replace("Ventes_totalHT" , "-Ventes_totalHT");
		}


		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
                components.Dispose();
			}

			base.Dispose(disposing);

		}


        /// <summary>
        /// Hosted in column 1 of Type 9 rows and carries the row's Code_tiers. It is enabled only
        /// when that code is non-empty and the current user's Est_Sig flag is true.
        /// </summary>
        private class SignatureButton : DevComponents.DotNetBar.ButtonX
        {
            internal	string	ObjectId;

            public SignatureButton(string objectId)
            {
                ObjectId = objectId;
                base.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                base.ColorTable = (eButtonColor)3;
                base.Image = global::Dialogs2.Resources2._catch;
                base.Location = new System.Drawing.Point(1074, 464);
                base.Size = new System.Drawing.Size(30, 18);
                base.Style = (eDotNetBarStyle)8;

                if (!string.IsNullOrEmpty(objectId))
                {
                    base.Enabled = Convert.ToBoolean(Globals.CurrentUser["Est_Sig"]);
                }
                else
                {
                    base.Enabled = false;
                }
            }
        }

		/// <summary>
		/// The member name, not the number, is what ParametersForReport sends to reports.
		/// </summary>
		public enum DashboardType
		{
			HtVat = 0,
			TTC = 1,
		}

		public enum DashboardTypeVA
		{
			Sales = 0,
			Purchases = 1,
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GescomDashboardForm));
            this.tree = new DevComponents.AdvTree.AdvTree();
            this.colNom = new DevComponents.AdvTree.ColumnHeader();
            this.colSig = new DevComponents.AdvTree.ColumnHeader();
            this.colQte = new DevComponents.AdvTree.ColumnHeader();
            this.colMontant = new DevComponents.AdvTree.ColumnHeader();
            this.colMarge = new DevComponents.AdvTree.ColumnHeader();
            this.colTauxMarge = new DevComponents.AdvTree.ColumnHeader();
            this.colTauxMarque = new DevComponents.AdvTree.ColumnHeader();
            this.colCoef = new DevComponents.AdvTree.ColumnHeader();
            this.nodeconnector1 = new DevComponents.AdvTree.NodeConnector();
            this.estStandard = new DevComponents.DotNetBar.ElementStyle();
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
            this.tree.Columns.Add(this.colNom);
            this.tree.Columns.Add(this.colSig);
            this.tree.Columns.Add(this.colQte);
            this.tree.Columns.Add(this.colMontant);
            this.tree.Columns.Add(this.colMarge);
            this.tree.Columns.Add(this.colTauxMarge);
            this.tree.Columns.Add(this.colTauxMarque);
            this.tree.Columns.Add(this.colCoef);
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.NodesConnector = this.nodeconnector1;
            this.tree.NodeStyle = this.estStandard;
            this.tree.PathSeparator = ";";
            this.tree.Size = new System.Drawing.Size(580, 341);
            this.tree.Styles.Add(this.estStandard);
            this.tree.TabIndex = 3;
            this.tree.Text = "advTree1";
            this.colNom.Name = "";
            this.colNom.SortingEnabled = false;
            this.colNom.Text = "Clientèle (?)";
            this.colNom.Width.Absolute = 250;
            this.colSig.Name = "";
            this.colSig.Width.Absolute = 40;
            this.colQte.Name = "";
            this.colQte.SortingEnabled = false;
            this.colQte.Text = "(?)";
            this.colQte.Width.Absolute = 65;
            this.colMontant.Name = "";
            this.colMontant.Text = "(?)";
            this.colMontant.Width.Absolute = 80;
            this.colMarge.Name = "";
            this.colMarge.Text = "(?)";
            this.colMarge.Width.Absolute = 65;
            this.colTauxMarge.Name = "";
            this.colTauxMarge.Text = "(?)";
            this.colTauxMarge.Width.Absolute = 80;
            this.colTauxMarque.Name = "";
            this.colTauxMarque.Text = "(?)";
            this.colTauxMarque.Width.Absolute = 65;
            this.colCoef.Name = "";
            this.colCoef.Text = "(?)";
            this.colCoef.Width.Absolute = 80;
            this.nodeconnector1.LineColor = System.Drawing.SystemColors.ControlText;
            this.estStandard.Class = "";
            this.estStandard.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.estStandard.Name = "estStandard";
            this.estStandard.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // ssForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 341);
            this.Controls.Add(this.tree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ssForm";
            this.Text = "sssForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.onClosed);
            this.Load += new System.EventHandler(this.onLoad);
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
        /// <summary>
        /// The order in which these columns are added to the tree fixes the indexes used by
        /// Columns[...] in onLoad and Cells[...] in createLeafForDataRow.
        /// </summary>
        private DevComponents.AdvTree.AdvTree tree;
        private DevComponents.AdvTree.ColumnHeader colNom;
        private DevComponents.AdvTree.ColumnHeader colSig;
        private DevComponents.AdvTree.ColumnHeader colQte;
        private DevComponents.AdvTree.ColumnHeader colMontant;
        private DevComponents.AdvTree.ColumnHeader colMarge;
        private DevComponents.AdvTree.ColumnHeader colTauxMarge;
        private DevComponents.AdvTree.ColumnHeader colTauxMarque;
        private DevComponents.AdvTree.ColumnHeader colCoef;
        private DevComponents.AdvTree.NodeConnector nodeconnector1;
        private DevComponents.DotNetBar.ElementStyle estStandard;
	}
}
