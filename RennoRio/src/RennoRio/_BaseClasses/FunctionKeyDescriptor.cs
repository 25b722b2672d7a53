using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// A special key of the touch layout: the key combination and the compiled action written in
    /// the touch editor (its class overrides OnInputTouch). Exec runs that action.
    /// </summary>
    public class FunctionKeyDescriptor
    {
        public FunctionKeyDescriptor(string guid, string caption, string ident, Keys keys, byte[] compiledAssembly, string planGuid)
        {
            Guid = guid;
            Caption = caption;
            Ident = ident;
            Keys = keys;
            CompiledAssembly = compiledAssembly;
            PlanGuid = planGuid;
        }

        public string Guid { get; }
        public string Caption { get; }
        public string Ident { get; }
        public Keys Keys { get; }
        public byte[] CompiledAssembly { get; }
        public string PlanGuid { get; }

        public void Exec()
        {
            if (CompiledAssembly == null || CompiledAssembly.Length == 0) return;
            try
            {
                Assembly assembly = Assembly.Load(CompiledAssembly);
                foreach (Type type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
                {
                    MethodInfo method = type.GetMethod("OnInputTouch", BindingFlags.Instance | BindingFlags.Public);
                    if (method == null) continue;
                    object action = Activator.CreateInstance(type);
                    object[] args = method.GetParameters().Select(p =>
                        p.ParameterType == typeof(EventArgs) ? EventArgs.Empty
                        : p.ParameterType.IsAssignableFrom(typeof(FunctionKeyDescriptor)) ? this
                        : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                    method.Invoke(action, args);
                    return;
                }
            }
            catch (Exception ex) when (ex is BadImageFormatException || ex is ReflectionTypeLoadException || ex is TargetInvocationException || ex is MissingMethodException)
            {
                Dialogs.Stop(Caption + "\n\n" + (ex.InnerException ?? ex).Message);
            }
        }
    }
}
