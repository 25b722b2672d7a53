using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Forms.Param;
using RennoRio.Forms.Param.ParamClasses;
using RennoRio.GridPro;
using Xunit;

namespace RennoRio.Tests
{
    public class ParamTests
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static T Bare<T>(params object[] fields)
        {
            object o = FormatterServices.GetUninitializedObject(typeof(T));
            GC.SuppressFinalize(o);
            for (int i = 0; i < fields.Length; i += 2)
                typeof(T).GetField((string)fields[i], Inst).SetValue(o, fields[i + 1]);
            return (T)o;
        }

        [Fact]
        public void DeletingFromTheSortedUserListRemovesTheSelectedUser()
        {
            var users = new DataTable("DICTIONARYNAMES");
            users.Columns.Add("IdUser"); users.Columns.Add("Note");
            users.Rows.Add("B", ""); users.Rows.Add("A", "");
            var grid = new DataGridViewXPro { AllowUserToAddRows = false, BindingContext = new BindingContext(), DataSource = users };
            grid.Sort(grid.Columns["IdUser"], ListSortDirection.Ascending);
            grid.CurrentCell = grid.Rows[0].Cells[0];
            var browser = Bare<ParamUsersBrowser>("dataGridViewX1", grid, "dtUsersCodes", users);
            typeof(ParamUsersBrowser).GetMethod("buttonSupprimer_Click", Inst).Invoke(browser, new object[] { null, EventArgs.Empty });
            Assert.Equal("B", users.Rows.Cast<DataRow>().Single()["IdUser"]);
        }

        [Fact]
        public void CheckingTheSettlementCurrencyClearsItOnTheOtherRows()
        {
            var grid = new DataGridViewXPro { AllowUserToAddRows = false };
            grid.Columns.Add("DEV_CODE", "DEV_CODE");
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "DEVS_DEVDIV" });
            grid.Rows.Add("EUR", true); grid.Rows.Add("USD", true);
            var form = Bare<ParamCurrenciesForm>("_DataGrid", grid);
            typeof(ParamCurrenciesForm).GetMethod("_DataGrid_CellValueChanged", Inst).Invoke(form, new object[] { grid, new DataGridViewCellEventArgs(1, 1) });
            Assert.False((bool)grid.Rows[0].Cells["DEVS_DEVDIV"].Value);
            Assert.True((bool)grid.Rows[1].Cells["DEVS_DEVDIV"].Value);
        }

        [Fact]
        public void AHistoryRowAddedFromTheMenuHasARateInTheEditedMinimumColumn()
        {
            var history = new DataTable();
            history.Columns.Add("DEVK_DATE", typeof(DateTime));
            history.Columns.Add("DEVK_DEVCOU", typeof(decimal)); history.Columns.Add("DEVK_DEVMIN", typeof(decimal));
            var tabs = new TabControlClassic();
            tabs.TabPages.Add(new TabPage()); tabs.TabPages.Add(new TabPage());
            tabs.SelectedIndex = 1;
            var form = Bare<ParamCurrenciesForm>("tab_Main", tabs, "_Grid2", new DataGridViewXPro { DataSource = history }, "fMinimChanged", true);
            typeof(ParamCurrenciesForm).GetMethod("_MenuItem_Nouvelle_Execute", Inst).Invoke(form, new object[] { null, EventArgs.Empty });
            Assert.Equal(1m, history.Rows[0]["DEVK_DEVMIN"]);
        }

        [Fact]
        public void DuplicatingAfterTheUserListIsSortedCopiesTheShownUser()
        {
            var users = new DataTable();
            foreach (string c in new[] { "NOM", "LOGIN", "EMP", "COLLABORATEUR", "Publication" }) users.Columns.Add(c);
            users.Rows.Add("Zoe", "Z", "1", "", "Z"); users.Rows.Add("Anna", "A", "2", "", "A");
            var form = Bare<ParamUsersForm>("dataTable", users);
            typeof(Control).GetField("binding_context", Inst).SetValue(form, new BindingContext());
            users.DefaultView.Sort = "NOM";
            form.EditMenuDuplicate();
            Assert.Equal("COPIE DE Anna", users.Rows[2]["NOM"]);
        }
    }
}
