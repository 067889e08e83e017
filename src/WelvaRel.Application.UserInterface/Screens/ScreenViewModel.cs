/*
 * Base for screen view models, with Initialize and Deinitialize hooks that return true unless a
 * subclass overrides them.
 */
using System;
using GaltaLix.Events;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens
{
    public abstract class ScreenViewModel : NotifyPropertyChanged, IScreenViewModel
    {
        public virtual Boolean Initialize()
        {
            return true;
        }

        public virtual Boolean Deinitialize()
        {
            return true;
        }
    }
}
