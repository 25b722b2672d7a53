using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace RennoRio.Tests
{
    public class SigBaseTests
    {
        static readonly Assembly Rr = typeof(_Divers).Assembly;

        [Fact]
        public void AnalysisDeleteScriptWithoutTheFirstOptionStillCreatesItsTable()
        {
            typeof(Globals).GetField("OptionsValue", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "+TAG+");
            object sig = FormatterServices.GetUninitializedObject(Rr.GetType("RennoRio.Sig.SigAnalysis"));
            string sql = (string)sig.GetType().GetMethod("RecordDeleteReqSql").Invoke(sig, null);
            Assert.StartsWith("IF OBJECT_ID('tempdb..#TMP_OK')", sql.TrimStart());
        }
    }
}
