using System.Windows;
using System.Windows.Threading;
using GaltaLix.Threading;

namespace GaltaLix.Wpf
{
    /// <summary>
    /// WPF application whose dispatcher runs the changes that other threads make to the
    /// thread-safe collections the screens bind.
    /// </summary>
    public class RenvarelApp : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            UiThread.Context = new DispatcherSynchronizationContext(Dispatcher);
            base.OnStartup(e);
        }
    }
}
