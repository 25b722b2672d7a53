using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using static RennoRio.Engine.Gescom.Billing;

namespace RennoRio.Forms.Gescom
{
    /// <summary>
    /// Lists the document footers that carry allowances, for sales or purchases; opening an item
    /// shows the allowances of that footer.
    /// </summary>
    public class GescomAllowancesFootersForm : BaseForm
    {
        private readonly ListView footersList;
        internal readonly TypeVAEnum TypeVA;

        private GescomAllowancesFootersForm(TypeVAEnum typeVA, DataTable footers)
            : base("GescomAllowancesFootersForm" + (typeVA == TypeVAEnum.Sale ? "" : "Invoice"))
        {
            TypeVA = typeVA;
            Text = _Divers.Iif_langue(Globals.Langue, "Remises par pied de document", "Allowances by document footer", "Rabatte nach Belegfuß");
            footersList = new ListView { Dock = DockStyle.Fill, View = View.List, MultiSelect = false };
            if (footers != null)
                foreach (DataRow row in footers.Rows)
                    footersList.Items.Add(row[0].ToString().TrimEnd(), row[1].ToString().TrimEnd(), -1);
            footersList.ItemActivate += (s, e) => GescomAllowancesForm.ShowStatic(TypeVA, footersList.SelectedItems[0].Name);
            Controls.Add(footersList);
        }

        /// <summary>Opens the list for the type, or brings the open one to front.</summary>
        public static void ShowStatic(TypeVAEnum typeVA)
        {
            foreach (Form form in _Divers.OpenFormsByType(typeof(GescomAllowancesFootersForm)))
            {
                if (((GescomAllowancesFootersForm)form).TypeVA == typeVA)
                {
                    form.BringToFront();
                    return;
                }
            }
            // The footers come from the holder's query; without one the list starts empty.
            string query = HolderTexts.Get(typeof(GescomAllowancesFootersForm), typeVA == TypeVAEnum.Sale ? "FootersSale" : "FootersPurchase");
            DataSet ds = string.IsNullOrEmpty(query) ? null : Api.Zselect(Globals.RepDataValue, query);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Columns.Count < 2) ds = null;
            new GescomAllowancesFootersForm(typeVA, ds == null ? null : ds.Tables[0]).Show(Globals.ScreenWindow);
        }

        /// <summary>Shows the new text of a footer after its allowances were saved.</summary>
        internal void UpdateItemText(string idPied, string text)
        {
            ListViewItem item = footersList.Items[idPied];
            if (item != null) item.Text = text;
        }
    }
}
