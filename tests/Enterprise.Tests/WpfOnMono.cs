using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Mono has no WPF and will not compile a method that names MessageBox (or build a class with
    /// a SaveFileDialog field) even where the call is never reached. Under Mono only, this answers
    /// the load of PresentationFramework with an in-memory assembly holding just those names:
    /// MessageBox.Show(string) records the text, SaveFileDialog can only be created.
    /// </summary>
    public static class WpfOnMono
    {
        public static readonly List<string> Shown = new List<string>();
        private static bool installed;

        public static void Install()
        {
            if (installed || Type.GetType("Mono.Runtime") == null) return;
            installed = true;
            Assembly built = null;
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                new AssemblyName(e.Name).Name == "PresentationFramework" ? built ?? (built = Build()) : null;
        }

        public static void Record(string text) { lock (Shown) Shown.Add(text); }

        private static Assembly Build()
        {
            var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            var mb = ab.DefineDynamicModule("PresentationFramework");
            var result = mb.DefineEnum("System.Windows.MessageBoxResult", TypeAttributes.Public, typeof(int));
            result.DefineLiteral("None", 0);
            var resultType = result.CreateType();
            var box = mb.DefineType("System.Windows.MessageBox", TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Abstract);
            var show = box.DefineMethod("Show", MethodAttributes.Public | MethodAttributes.Static, resultType, new[] { typeof(string) });
            var il = show.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, typeof(WpfOnMono).GetMethod(nameof(Record)));
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Ret);
            box.CreateType();
            var dialog = mb.DefineType("Microsoft.Win32.SaveFileDialog", TypeAttributes.Public);
            dialog.DefineDefaultConstructor(MethodAttributes.Public);
            dialog.CreateType();
            return ab;
        }
    }
}
