using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors.DateTimeAdv;
using MercatorApi;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    /// <summary>
    /// Asks which services are generated into sales and for which period: one service, or all
    /// (the empty entry), between two dates.
    /// </summary>
    internal class GescomAskPrestationsGeneration : Dialogs2.SimpleInputDialog
    {
        internal readonly ComboBoxEx PrestationCombo;
        internal readonly DateTimeInput dateTimeInput1;
        internal readonly DateTimeInput dateTimeInput2;

        public GescomAskPrestationsGeneration()
        {
            Message.Text = _Divers.Iif_langue(Globals.Langue, "Génération des prestations", "Services generation", "Erzeugung der Leistungen");
            DataTable services = new DataTable();
            services.Columns.Add("ID");
            services.Columns.Add("LIB");
            services.Rows.Add("", _Divers.Iif_langue(Globals.Langue, "Toutes", "All", "Alle"));
            // The list of services comes from the holder's query; without one only "all" is offered.
            string listQuery = HolderTexts.Get(typeof(GescomAskPrestationsGeneration), "PrestationsList");
            DataSet ds = string.IsNullOrEmpty(listQuery) ? null : Api.Zselect(Globals.RepDataValue, listQuery);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Columns.Count >= 2)
                foreach (DataRow row in ds.Tables[0].Rows)
                    services.Rows.Add(row[0].ToString().TrimEnd(), row[1].ToString().TrimEnd());
            PrestationCombo = AddInput(new ComboBoxEx { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "LIB", ValueMember = "ID", DataSource = services });
            dateTimeInput1 = AddInput(NewDateInput("dd/MM/yyyy"));
            dateTimeInput2 = AddInput(NewDateInput("dd/MM/yyyy"));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && dateTimeInput2.Value < dateTimeInput1.Value)
            {
                e.Cancel = true;
                dateTimeInput2.Focus();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
