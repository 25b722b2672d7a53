using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using RennoRio.Sig;
using Xunit;

namespace RennoRio.Tests
{
    public class SigModulesTests
    {
        const BindingFlags Stat = BindingFlags.Static | BindingFlags.NonPublic;

        public class Host
        {
            public string Last;
            public void DoCmd(string command) { Last = command; }
            public object Eval(string expression) { return "4006381333931"; }
        }

        [Fact]
        public void AutoEanAfterAFullStoredCodeGivesTheNextThirteenDigitCode()
        {
            var map = (IDictionary<string, string>)typeof(Globals).GetField("ParamsMap", Stat).GetValue(null);
            FieldInfo tunnel = typeof(Globals).GetField("TunnelInstance", Stat);
            map["NbrEANs"] = "1";
            map["ProchainEAN"] = "";
            tunnel.SetValue(null, new MercatorTunnel.Tunnel(new Host()));
            try
            {
                var t = new DataTable();
                t.Columns.Add("Ean1");
                DataRow dr = t.Rows.Add("");
                ((SigStock)FormatterServices.GetUninitializedObject(typeof(SigStock))).AutoEan(dr);
                Assert.Equal("4006381333948", dr["Ean1"]);
            }
            finally
            {
                tunnel.SetValue(null, null);
                map.Remove("NbrEANs");
                map.Remove("ProchainEAN");
            }
        }

        [Fact]
        public void DeleteChecksWithoutOptionsDoNotBeginWithUnion()
        {
            FieldInfo options = typeof(Globals).GetField("OptionsValue", Stat);
            object saved = options.GetValue(null);
            options.SetValue(null, "");
            try
            {
                foreach (var type in new[] { typeof(SigXlead), typeof(SigYprest), typeof(SigProj) })
                    Assert.DoesNotMatch(@"^\s*UNION", ((SigBase)FormatterServices.GetUninitializedObject(type)).RecordDeleteReqSql());
            }
            finally
            {
                options.SetValue(null, saved);
            }
        }
    }
}
