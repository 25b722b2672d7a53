using System.Data;
using System.IO;
using System.Threading.Tasks;
using MercatorApi;
using MercatorController;
using MercatorIni;
using Xunit;

namespace MercatorLibs.Tests
{
    public class LibrariesTests
    {
        [Fact]
        public void IniFileWritesAndReadsBackBySectionAndKey()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "[Other]\nKey=other\n\n[MercatorTasks]\nTask1=First\n");
            var ini = new IniFile(path);
            ini.IniWriteValue("MercatorTasks", "Task1", "Changed");
            ini.IniWriteValue("MercatorTasks", "Task2", "Second");
            ini.IniWriteValue("New", "Key", "new");

            Assert.Equal("Changed", ini.IniReadValue("mercatortasks", "TASK1"));
            Assert.Equal("Second", ini.IniReadValue("MercatorTasks", "Task2"));
            Assert.Equal("other", ini.IniReadValue("Other", "Key"));
            Assert.Equal("new", ini.IniReadValue("New", "Key"));
            Assert.Equal("", ini.IniReadValue("MercatorTasks", "Task3"));
            Assert.Equal("", new IniFile(path + ".missing").IniReadValue("MercatorTasks", "Task1"));
        }

        [Fact]
        public void DataTableRoundTripsThroughXml()
        {
            var table = new DataTable("CLI");
            table.Columns.Add("C_ID", typeof(string));
            table.Columns.Add("C_SOLDE", typeof(decimal));
            table.Rows.Add("ID1", 12.5m);

            DataTable back = Api.DataSetFromXmlString(Api.DataTableToXmlString(table)).Tables["CLI"];

            Assert.Equal(typeof(decimal), back.Columns["C_SOLDE"].DataType);
            Assert.Equal("ID1", back.Rows[0]["C_ID"]);
            Assert.Equal(12.5m, back.Rows[0]["C_SOLDE"]);
        }

        [Fact]
        public async Task SelectOnAnUnreachableServerReportsTheConnectionError()
        {
            var ini = new MercatorSqlConnectionIni("127.0.0.1,1", "MERCATOR", "User ID=sa;Password=x;Connect Timeout=5", null);
            RetZselectDirectAsync ret = await Api.ZselectDirectAsync(ini, "select 1");
            Assert.Null(ret.Result);
            Assert.False(string.IsNullOrEmpty(ret.Error));
        }
    }
}
