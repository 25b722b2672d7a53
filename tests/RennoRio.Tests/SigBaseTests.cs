using System;
using System.Collections.Generic;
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

        [Fact]
        public void ScriptOnA64BitInstallSetToX64GetsPastTheArchitectureCheck()
        {
            var map = (IDictionary<string, string>)typeof(Globals).GetField("ParamPosMap", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            FieldInfo console = typeof(Globals).GetField("ConsoleModeFlag", BindingFlags.Static | BindingFlags.NonPublic);
            map["CPUArch"] = "x64";
            console.SetValue(null, true);
            object sig = FormatterServices.GetUninitializedObject(Rr.GetType("RennoRio.Sig.SigAnalysis"));
            try
            {
                // Past the check, the script reads the (here missing) form.
                var e = Record.Exception(() => sig.GetType().GetMethod("RunSigAssembly", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sig, new object[] { null }));
                Assert.IsType<NullReferenceException>(e?.InnerException);
            }
            finally { map.Remove("CPUArch"); console.SetValue(null, false); }
        }
    }
}
