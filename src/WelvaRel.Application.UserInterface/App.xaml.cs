using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;

using GaltaLix.Logging;
using GaltaLix.Mef;

using WelvaRel.Application.UserInterface.Windows;
using WelvaRel.Core.UserInterface;

namespace WelvaRel.Application.UserInterface
{
    /// <summary>
    /// The program's start: composes the parts with one driver (the simulator when started with
    /// --simulator, the Ethernet driver otherwise), initializes the engines, shows the start screen
    /// in the main window, and deinitializes the engines on exit.
    /// </summary>
    public partial class App : WelvaRelComposableApp
    {
        private RenvarelMefService MefService;

        [ImportMany]
        private IEnumerable<ICommonEngine> Engines;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            EventLog.Initialize(true);
            // Read by the browse and save dialogs.
            AppDomain.CurrentDomain.SetData("ProjectDirectory", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));

            var driverAssembly = e.Args.Contains("--simulator")
                ? typeof(WelvaRel.Modules.IndexerCommunication.Drivers.Simulator.Driver.Driver).Assembly
                : typeof(WelvaRel.Modules.IndexerCommunication.Drivers.Ethernet.Driver.Driver).Assembly;
            MefService = new RenvarelMefService(GetCatalogs(), new AssemblyCatalog(typeof(App).Assembly), new AssemblyCatalog(driverAssembly));
            MefService.ComposeParts(this);
            foreach (var engine in Engines)
                engine.Initialize();

            var applicationViewModel = MefService.Resolve<ApplicationViewModel>();
            ScreenManager.CreateScreens(MefService, typeof(App).Assembly);
            applicationViewModel.ChangeScreen(MefService.Resolve<Screens.ParentScreens.StartUp.ViewModel>());

            MainWindow = new MainWindow { DataContext = applicationViewModel };
            MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (Engines != null)
                foreach (var engine in Engines)
                    engine.Deinitialize();
            base.OnExit(e);
        }
    }
}
