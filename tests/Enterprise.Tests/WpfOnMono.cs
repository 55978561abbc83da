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
    /// MessageBox.Show(string) fails the test that reaches it (tests keep to paths that show none)
    /// unless the test's own AppDomain set <see cref="Shown"/>, SaveFileDialog can only be created,
    /// and the few types the Clis entities and screens name are empty but for a DataContext.
    /// </summary>
    public static class WpfOnMono
    {
        private static readonly Lazy<Assembly> Built = new Lazy<Assembly>(Build);

        static WpfOnMono()
        {
            if (Type.GetType("Mono.Runtime") != null)
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                    new AssemblyName(e.Name).Name == "PresentationFramework" ? Built.Value : null;
        }

        /// <summary>Call before the code under test runs; the first call puts the loader in place.</summary>
        public static void Install() { }

        /// <summary>Set, MessageBox.Show adds its text here and returns.</summary>
        public static List<string> Shown;

        public static void Reached(string text)
        {
            if (Shown == null)
                throw new InvalidOperationException("MessageBox reached: " + text);
            Shown.Add(text);
        }

        private static Type Class(ModuleBuilder mb, string name, Type parent)
        {
            var type = mb.DefineType(name, TypeAttributes.Public, parent);
            type.DefineDefaultConstructor(MethodAttributes.Public);
            return type.CreateType();
        }

        /// <summary>FrameworkElement with a DataContext that only holds what is set.</summary>
        private static Type Element(ModuleBuilder mb)
        {
            var type = mb.DefineType("System.Windows.FrameworkElement", TypeAttributes.Public, typeof(System.Windows.DependencyObject));
            type.DefineDefaultConstructor(MethodAttributes.Public);
            var field = type.DefineField("dataContext", typeof(object), FieldAttributes.Private);
            const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;
            var il = type.DefineMethod("get_DataContext", accessor, typeof(object), Type.EmptyTypes).GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, field);
            il.Emit(OpCodes.Ret);
            il = type.DefineMethod("set_DataContext", accessor, null, new[] { typeof(object) }).GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);
            return type.CreateType();
        }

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
            il.Emit(OpCodes.Call, typeof(WpfOnMono).GetMethod(nameof(Reached)));
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Ret);
            box.CreateType();
            var dialog = mb.DefineType("Microsoft.Win32.SaveFileDialog", TypeAttributes.Public);
            dialog.DefineDefaultConstructor(MethodAttributes.Public);
            dialog.CreateType();
            // The Clis entities (Animal, Sample, Test) name these in their members' signatures and
            // fields, so Mono needs them to load those classes; none of them does anything here.
            var element = Element(mb);
            Class(mb, "System.Windows.Controls.MenuItem", element);
            // The old Clis shell's header view and its confirmation popup (UserControls).
            Class(mb, "System.Windows.Controls.UserControl", Class(mb, "System.Windows.Controls.ContentControl", Class(mb, "System.Windows.Controls.Control", element)));
            Class(mb, "System.Windows.DataTemplate", typeof(object));
            Class(mb, "System.Windows.Style", typeof(object));
            // The Clis screens' base (MainViewModelBase) keeps its grids' view sources in fields.
            Class(mb, "System.Windows.Data.CollectionViewSource", typeof(System.Windows.DependencyObject));
            var converter = mb.DefineType("System.Windows.Data.IValueConverter", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
            foreach (var name in new[] { "Convert", "ConvertBack" })
                converter.DefineMethod(name, MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.NewSlot | MethodAttributes.HideBySig,
                    typeof(object), new[] { typeof(object), typeof(Type), typeof(object), typeof(System.Globalization.CultureInfo) });
            converter.CreateType();
            // The Graphics pieces: DialogInfo and ControlInfo hold Bindings, ControlListInfo an
            // Orientation, and the bar graph's converters are IMultiValueConverters.
            Class(mb, "System.Windows.Data.Binding", typeof(object));
            var orientation = mb.DefineEnum("System.Windows.Controls.Orientation", TypeAttributes.Public, typeof(int));
            orientation.DefineLiteral("Horizontal", 0);
            orientation.DefineLiteral("Vertical", 1);
            orientation.CreateType();
            var multi = mb.DefineType("System.Windows.Data.IMultiValueConverter", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
            multi.DefineMethod("Convert", MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.NewSlot | MethodAttributes.HideBySig,
                typeof(object), new[] { typeof(object[]), typeof(Type), typeof(object), typeof(System.Globalization.CultureInfo) });
            multi.DefineMethod("ConvertBack", MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.NewSlot | MethodAttributes.HideBySig,
                typeof(object[]), new[] { typeof(object), typeof(Type[]), typeof(object), typeof(System.Globalization.CultureInfo) });
            multi.CreateType();
            return ab;
        }
    }
}
