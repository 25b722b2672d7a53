using System.Data;
using System.Linq;
using PelnoVik;
using Xunit;

namespace PelnoVik.Tests
{
    public class RecordTests
    {
        [Fact]
        public void CliReadsAndWritesItsRow()
        {
            var table = new DataTable();
            table.Columns.Add("C_NOM", typeof(string));
            var row = table.Rows.Add("Dupont");
            var cli = new CLI(row);
            Assert.Equal("Dupont", cli.C_NOM);
            cli.C_NOM = "Martin";
            Assert.Equal("Martin", row["C_NOM"]);
        }

        [Fact]
        public void CollectionEnumeratesAndRemovesItsRecords()
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(string));
            table.Rows.Add("a");
            table.Rows.Add("b");
            table.Rows.Add("a");
            var lines = new LIGNES_A_Collection(table);
            lines.Remove(l => (string)l.DataRow["ID"] == "a");
            Assert.Equal(new[] { "b" }, lines.Cast<LIGNES_A>().Select(l => (string)l.DataRow["ID"]));
        }
    }
}
