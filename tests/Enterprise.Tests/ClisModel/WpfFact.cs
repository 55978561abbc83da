using System;
using Xunit;

namespace Enterprise.Tests.ClisModel
{
    /// <summary>
    /// A fact for .NET only: building an EF model makes EF look at every type of VELRATOR.dll,
    /// and Mono cannot load the WPF views among them (it has no PresentationFramework).
    /// </summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("Mono.Runtime") != null)
                Skip = "Mono cannot load the WPF types EF's model discovery reaches in VELRATOR.dll";
        }
    }
}
