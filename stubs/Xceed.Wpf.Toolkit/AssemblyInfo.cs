// Stand-in for Xceed.Wpf.Toolkit (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
using System.Windows.Markup;

// src/RenderingWithVisuals/EditorDialog2.xaml names the toolkit by its XML namespace (xctk).
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]
