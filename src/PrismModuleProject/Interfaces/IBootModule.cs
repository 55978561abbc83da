/*
 * Boot steps for a module on a Unity container: init, main window and auth registration, an auth
 * run that returns a bool, and a splash message.
 */
using Unity;

namespace VELRATOR.PrismModuleProject.Interfaces
{
    public interface IBootModule
    {
        void InitModule();

        IUnityContainer Container { get; set; }

        string AppName { get; }
        void RegisterMainWindow();

        void RegisterAuth();

        bool RunAuth();

        void AuthSplashMsg();
    }
}
