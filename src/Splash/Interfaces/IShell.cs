/*
 * A shell that can be shown.
 */
using Prism.Regions;
using Splash.Views;

namespace Splash.Interfaces
{
    public interface IShell
    {
        void Show();
    }
}
