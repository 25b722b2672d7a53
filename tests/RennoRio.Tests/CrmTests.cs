using System;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using RennoRio.Forms.Action;
using RennoRio.Forms.Hist;
using RennoRio.GridPro;
using Xunit;

namespace RennoRio.Tests
{
    public class CrmTests
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void AppointmentFromARowWithoutEndTimeGetsAOneHourSlot()
        {
            var t = new DataTable();
            foreach (string c in new[] { "action_destinataire", "sig_module", "label_in_language", "action_objet", "action_caption", "action_observation" })
                t.Columns.Add(c);
            t.Columns.Add("action_startime", typeof(DateTime)); t.Columns.Add("action_realisee", typeof(DateTime));
            t.Columns.Add("action_special_jour", typeof(bool)); t.Columns.Add("action_private", typeof(bool)); t.Columns.Add("action_reminder", typeof(int));
            DataRow row = t.Rows.Add("*A", "", "", "Call", "", "", new DateTime(2024, 3, 4, 9, 0, 0), new DateTime(1900, 1, 1), false, false, 0);
            object form = FormatterServices.GetUninitializedObject(typeof(CrmCalendarForm));
            GC.SuppressFinalize(form);
            var app = (CrmCalendarForm.CrmAppointment)Activator.CreateInstance(typeof(CrmCalendarForm.CrmAppointment), Inst, null, new object[] { "U", "", "1", "", "", form }, null);
            typeof(CrmCalendarForm).GetMethod("FillAppointmentFromRow", Inst).Invoke(form, new object[] { app, row });
            Assert.Equal(new DateTime(2024, 3, 4, 10, 0, 0), app.EndTime);
        }

        [Fact]
        public void TickOnTheLastOfTwoHistoryRowsIsCommittedBeforeDeleteOrMarkDone()
        {
            var t = new DataTable();
            t.Columns.Add("mark", typeof(bool));
            t.Rows.Add(false); t.Rows.Add(false);
            using (var f = new Form())
            {
                var grid = new DataGridViewXPro { AllowUserToAddRows = false };
                f.Controls.Add(grid);
                grid.DataSource = t;
                f.Show();
                grid.CurrentCell = grid.Rows[1].Cells[0];
                var view = (DataRowView)((CurrencyManager)grid.BindingContext[t]).Current;
                view.BeginEdit();
                view["mark"] = true;
                object hist = FormatterServices.GetUninitializedObject(typeof(HistActionsForm));
                GC.SuppressFinalize(hist);
                typeof(HistActionsForm).GetField("dataGridView", Inst).SetValue(hist, grid);
                typeof(HistActionsForm).GetMethod("CommitGridEdits", Inst).Invoke(hist, null);
                Assert.False(t.Rows[1].HasVersion(DataRowVersion.Proposed));
                Assert.True((bool)t.Rows[1]["mark"]);
            }
        }
    }
}
