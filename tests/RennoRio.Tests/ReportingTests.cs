using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Forms.Other;
using RennoRio.Forms.Reporting.ReportingClasses;
using RennoRio.Forms.Reporting.ReportingDialogs;
using Xunit;

namespace RennoRio.Tests
{
    public class ReportingTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void ReportDropDownsOfferEachChoiceAndStoreItsOwnPosition()
        {
            Globals.Langue = ApiLangues.F;
            var lists = new Dictionary<TypeConverter, int> {
                { new PropertyGridExcelorientConverter(), 3 }, { new PropertyGridExceloutputConverter(), 6 },
                { new PropertyGridWebviewConverter(), 6 }, { new PropertyGridTypeConverter(), 16 }, { new PropertyGridTypechartConverter(), 4 } };
            foreach (var list in lists)
            {
                var values = list.Key.GetStandardValues(null);
                Assert.Equal(list.Value, values.Count);
                for (int i = 0; i < values.Count; i++) Assert.Equal(i, list.Key.ConvertFrom(values[i]));
            }
        }

        [Fact]
        public void ParameterWithOneTextPerLanguageIsSeenAsMultilingual()
        {
            MethodInfo isMultilingual = typeof(ReportingTools).GetMethod("IsMultilingualText", Any);
            Assert.True((bool)isMultilingual.Invoke(null, new object[] { "F=>Depot>>>FN=>Magazijn>>>N" }));
            Assert.False((bool)isMultilingual.Invoke(null, new object[] { "Depot" }));
        }

        [Fact]
        public void DeletingAComPortAfterSortingRemovesTheSelectedOne()
        {
            var table = new DataTable();
            table.Columns.Add("port");
            table.Rows.Add("com1"); table.Rows.Add("com2");
            var grid = new RennoRio.GridPro.DataGridViewXPro { BindingContext = new BindingContext(), DataSource = table };
            using (grid)
            {
                table.DefaultView.Sort = "port DESC";
                grid.CurrentCell = grid.Rows[0].Cells[0];
                object form = FormatterServices.GetUninitializedObject(typeof(ComPortsForm));
                GC.SuppressFinalize(form);
                typeof(ComPortsForm).GetField("grid", Any).SetValue(form, grid);
                typeof(ComPortsForm).GetMethod("DeleteItem_Execute", Any).Invoke(form, new object[] { grid, EventArgs.Empty });
                Assert.Equal("com1", Assert.Single(table.Rows.Cast<DataRow>())["port"]);
            }
        }

        [Fact]
        public void StockOnlyLabelButtonWaitsForADepotWhenTheDepotsAreShown()
        {
            var dialog = (AskLabel)FormatterServices.GetUninitializedObject(typeof(AskLabel));
            typeof(DevComponents.DotNetBar.Metro.MetroForm).GetConstructor(Type.EmptyTypes).Invoke(dialog, null);
            typeof(AskLabel).GetMethod("InitializeComponent", Any).Invoke(dialog, null);
            using (dialog)
            {
                dialog.Show();
                dialog.ComboBoxDepots.Visible = true;
                dialog.ButtonChoix.PerformClick();
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                dialog.ComboBoxDepots.Visible = false;
                dialog.ButtonChoix.PerformClick();
                Assert.Equal(DialogResult.Yes, dialog.DialogResult);
            }
        }

        [Fact]
        public void ThirdPartyFilterEndingWithAHashStillGivesAWhereClause()
        {
            var dialog = FormatterServices.GetUninitializedObject(typeof(GescomAskCountermarksGeneration));
            GC.SuppressFinalize(dialog);
            Type type = typeof(GescomAskAutomaticProcedures);
            var sequences = new DataTable();
            sequences.Columns.Add("code", typeof(int)); sequences.Rows.Add(1);
            type.GetField("OrigSequenceTree", Any).SetValue(dialog, new BindableComboTree { DisplayMembers = "code", ValueMember = "code", DataSource = sequences, SelectedValue = 1 });
            type.GetField("textBoxTiers", Any).SetValue(dialog, new DevComponents.DotNetBar.Controls.TextBoxX { Text = "AB#" });
            foreach (string input in new[] { "DocMinInput", "DocMaxInput" }) type.GetField(input, Any).SetValue(dialog, new Integer64InputReadOnlyPro());
            foreach (string input in new[] { "DateStartPicker", "DateEndPicker" }) type.GetField(input, Any).SetValue(dialog, new MercatorDateTimeInput());
            string clause = (string)type.GetMethod("getWhereClause", Any).Invoke(dialog, null);
            Assert.Contains("u.CT_NOM LIKE 'AB'", clause);
        }

        [Fact]
        public void DuplicatedValetRowKeepsItsLabelAfterThePrefix()
        {
            var table = new DataTable();
            table.Columns.Add("id"); table.Columns.Add("libelle");
            table.Rows.Add("1", "Matin");
            var form = (RennoRio.Forms.Mcd.McdValetParamForm)FormatterServices.GetUninitializedObject(typeof(RennoRio.Forms.Mcd.McdValetParamForm));
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            using (form)
            {
                typeof(RennoRio.Forms.Mcd.McdValetParamForm).GetField("_dataTable", Any).SetValue(form, table);
                form.EditMenuDuplicate();
                Assert.Equal("(Copie) Matin", table.Rows[1]["libelle"]);
            }
        }
    }
}
