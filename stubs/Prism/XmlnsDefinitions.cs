// Stand-in for Prism 6 (not served here): only the members this project calls.
using System.Windows.Markup;

// XAML in this project writes xmlns:prism="http://prismlibrary.com/" and uses only
// prism:RegionManager.RegionName from it.
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
