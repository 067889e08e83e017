/*
 * Popup view model carrying the original and updated version numbers for a file-upgrade warning,
 * each stored through SetProperty with its property name given as a literal.
 */
using System.ComponentModel.Composition;
using GaltaLix;
using GaltaLix.Events;
using WelvaRel.Application.UserInterface;
using WelvaRel.ProjectInfo;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.FileVersionUpgradeWarning
{
    /// <summary>
    /// Exported for MEF. Both versions stay 0 until assigned, since nothing in this class sets
    /// them.
    /// </summary>
    [Export]
    public class ViewModel : PopupViewModel, IFileVersionUpgradeViewModel
    {
        private int _OriginalVersion;
        public int OriginalVersion
        {
            get { return _OriginalVersion; }
            // The name literal is not checked at compile time, so it must be kept in step if
            // OriginalVersion is renamed.
            set { SetProperty(ref _OriginalVersion, value, "OriginalVersion"); }
        }

        private int _UpdatedVersion;
        public int UpdatedVersion
        {
            get { return _UpdatedVersion; }
            // Same rule as OriginalVersion: this literal must match the property name.
            set { SetProperty(ref _UpdatedVersion, value, "UpdatedVersion"); }
        }

        /// <summary>
        /// Constructor
        /// </summary> 
        public ViewModel()
            : base()
        {
        }
    }
}
