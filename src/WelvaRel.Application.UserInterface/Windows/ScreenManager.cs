using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;

using GaltaLix.Mef;

namespace WelvaRel.Application.UserInterface.Windows
{
    /// <summary>
    /// Holds one view per exported view model: the Screen class in the view model's namespace,
    /// with the composed view model as its DataContext.
    /// </summary>
    public static class ScreenManager
    {
        public static List<UserControl> Screens { get; private set; }

        public static void CreateScreens(RenvarelMefService mefService, Assembly assembly)
        {
            var resolve = typeof(RenvarelMefService).GetMethod("Resolve");
            Screens = new List<UserControl>();
            foreach (var viewModelType in assembly.GetTypes().Where(t => t.Name == "ViewModel" && t.IsDefined(typeof(ExportAttribute), false)))
            {
                var screenType = assembly.GetType(viewModelType.Namespace + ".Screen");
                if (screenType == null)
                    continue;
                var screen = (UserControl)Activator.CreateInstance(screenType);
                screen.DataContext = resolve.MakeGenericMethod(viewModelType).Invoke(mefService, null);
                Screens.Add(screen);
            }
        }
    }
}
