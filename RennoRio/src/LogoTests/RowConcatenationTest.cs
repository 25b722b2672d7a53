/*
 * Builds a two-row, one-column DataTable, wraps its first row in a CLI, prints the rows' first
 * cells joined together, then loads an embedded XML resource inside a try whose bare catch
 * discards any exception.
 */
using PelnoVik;
using MercatorExtensions;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace LogoTests
{
    class RowConcatenationTest
    {
        public RowConcatenationTest()
        {
            string s;
            DataTable dt = new DataTable("CLI");
            dt.Columns.Add("C_ID", typeof(string));
            dt.Rows.Add("ID1");
            dt.Rows.Add("ID2");

            CLI tmpCli = new CLI(dt.Rows[0]);

            s = "";
            // If rows come in table order this prints ID1ID2; a null cell appends nothing, because
            // concatenating null adds an empty string.
            dt.RowsEnumerable().ToList().ForEach(dr => s += dr[0]?.ToString());
            System.Console.WriteLine(s);

            try
            {
                XDocument res;
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Resources.nihil.xml"))
                {
                    res = XDocument.Load(stream);
                }
                res.Add("");
            }
            catch
            {

            }
        }
    }
}
