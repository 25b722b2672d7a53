using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Microsoft.CSharp;

namespace MercatorCompiler
{
    public class MercatorCompilerResult
    {
        public bool IsOk;
        /// <summary>The compiled library (null when it failed).</summary>
        public byte[] Assembly;
        /// <summary>The compiler's errors, one per line ("" when it compiled).</summary>
        public string MsgErrors = "";
    }

    /// <summary>Compiles the C# scripts stored in the database (customizers, rules, reports) into libraries.</summary>
    public static class MercatorCompiler
    {
        /// <summary>
        /// Compiles the source into a library referencing every assembly loaded in the program and the
        /// given extra ones (paths separated by ';').
        /// </summary>
        public static MercatorCompilerResult CompileToBytes(string source, string extraReferences)
        {
            MercatorCompilerResult result = new MercatorCompilerResult();
            string output = Path.Combine(Path.GetTempPath(), "mc_" + Guid.NewGuid().ToString("N") + ".dll");
            try
            {
                CompilerParameters p = new CompilerParameters { GenerateExecutable = false, GenerateInMemory = false, OutputAssembly = output, IncludeDebugInformation = false };
                p.ReferencedAssemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location))
                    .GroupBy(a => a.GetName().Name).Select(g => g.First().Location).ToArray());
                foreach (string r in (extraReferences ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    if (!p.ReferencedAssemblies.Contains(r.Trim())) p.ReferencedAssemblies.Add(r.Trim());
                using (CSharpCodeProvider provider = new CSharpCodeProvider())
                {
                    CompilerResults cr = provider.CompileAssemblyFromSource(p, source ?? "");
                    result.MsgErrors = string.Join(Environment.NewLine, cr.Errors.Cast<CompilerError>().Where(e => !e.IsWarning)
                        .Select(e => "(" + e.Line + "," + e.Column + ") " + e.ErrorNumber + " : " + e.ErrorText));
                    result.IsOk = result.MsgErrors == "" && File.Exists(output);
                    if (result.IsOk) result.Assembly = File.ReadAllBytes(output);
                }
            }
            catch (Exception err)
            {
                result.IsOk = false;
                result.MsgErrors = err.Message;
            }
            finally
            {
                try { File.Delete(output); } catch (Exception) { }
            }
            return result;
        }
    }
}
