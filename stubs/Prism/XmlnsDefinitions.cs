// Stand-in for Prism 6 (not served here): only the members this project calls.
using System.Windows.Markup;

// XAML in this project writes xmlns:prism="http://prismlibrary.com/" and uses
// prism:RegionManager.RegionName and prism:InteractionRequestTrigger from it.
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Interactivity.InteractionRequest")]
