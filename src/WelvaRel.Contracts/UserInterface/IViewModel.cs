using System;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// A view model that a screen shows. Initialize runs when it is shown, Deinitialize when it is
    /// left.
    /// </summary>
    public interface IViewModel
    {
        Boolean Initialize();
        Boolean Deinitialize();
    }
}
