using System;
using Xunit;

namespace Enterprise.Tests.ClisModel
{
    /// <summary>
    /// Facts on Animal, Sample and Test. Their members name WPF types (IViewResource's MenuItem
    /// lists, InteractionInfo's TriggerAction&lt;FrameworkElement&gt;), and Mono has no
    /// PresentationFramework, so it cannot load these classes at all: the facts run on .NET only.
    /// </summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("Mono.Runtime") != null)
                Skip = "Mono has no PresentationFramework: Animal, Sample and Test cannot be loaded";
        }
    }

    public sealed class WpfTheoryAttribute : TheoryAttribute
    {
        public WpfTheoryAttribute()
        {
            if (Type.GetType("Mono.Runtime") != null)
                Skip = "Mono has no PresentationFramework: Animal, Sample and Test cannot be loaded";
        }
    }
}
