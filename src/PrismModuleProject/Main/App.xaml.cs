/*
 * Sets the UI language, then starts the Prism bootstrapper when the application starts up. The
 * language comes from the UILanguage app setting or, if that is missing or empty, from the current
 * culture. The boot configuration is created from the Boot setting and must be assigned before
 * Run, because the bootstrapper uses it while configuring the container.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Markup;

namespace VELRATOR.PrismModuleProject.Main
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private Bootstrapper boot = new Bootstrapper();
        public Bootstrapper Bootstrapper
        {
            get
            {
                return boot;
            }
        }

        public void Application_Startup(object sender, StartupEventArgs arg)
        {
            try
            {
                string lang;

                lang = ConfigurationManager.AppSettings["UILanguage"];

                if (string.IsNullOrEmpty(lang))
                    lang = CultureInfo.CurrentCulture.IetfLanguageTag;

                if (!string.IsNullOrEmpty(lang))
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(lang);
                    Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(lang);
                    // Applies the language to WPF elements too; without this override, bindings
                    // format numbers and dates with WPF's default language instead of the thread
                    // culture.
                    if (!string.IsNullOrWhiteSpace(lang))
                        FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(lang)));
                }
            }
            catch (Exception se)
            {
                // An unknown culture name is shown to the user, and startup continues with the
                // culture left unchanged.
                System.Windows.MessageBox.Show(se.ToString());
            }


            Bootstrapper.Boot = AppConfigs.Common.Boot.Create(ConfigurationManager.AppSettings["Boot"]);
            Bootstrapper.Run();

        }
    }

}
