/*
 * Abstract base for a page that keeps one active sub-page and swaps it through ChangeSubPage. The
 * current sub-page is deinitialized, when it reports IsInitialized, before the next one is
 * assigned and initialized. Initializing the page with a sub-page argument performs that swap
 * before the base initialization runs.
 */
using System.ComponentModel.Composition;
using System.Windows;

using GaltaLix;

using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens.Pages
{
    public abstract class PageViewModel : ScreenViewModel, IPageViewModel
    {
        private ISubPageViewModel _ActiveSubPage;

        public abstract void ChangeToNextSubPage();
        public abstract void ChangeToPreviousSubPage();

        public ISubPageViewModel ActiveSubPage
        {
            get
            {
                return _ActiveSubPage;
            }
            protected set
            {
                SetProperty(ref _ActiveSubPage, value);
            }
        }

        public override bool Deinitialize()
        {
            ActiveSubPage.Deinitialize();
            return base.Deinitialize();
        }

        public override bool Initialize()
        {
            return Initialize(null);
        }

        /// <summary>
        /// Swaps the sub-page before calling base.Initialize, so the sub-page is already active
        /// when the page's own initialization runs; Initialize() passes null, which leaves
        /// ActiveSubPage unchanged.
        /// </summary>
        public virtual bool Initialize(ISubPageViewModel nextSubPage)
        {
            ChangeSubPage(nextSubPage);
            return base.Initialize();
        }

        /// <summary>
        /// Checking IsInitialized keeps an already deinitialized sub-page from being deinitialized
        /// again; a null nextSubPage still deinitializes the current one but keeps it as
        /// ActiveSubPage.
        /// </summary>
        public void ChangeSubPage(ISubPageViewModel nextSubPage)
        {
            if (ActiveSubPage != null && ActiveSubPage.IsInitialized)
                ActiveSubPage.Deinitialize();
            if (nextSubPage != null)
            {
                ActiveSubPage = nextSubPage;
                ActiveSubPage.Initialize();
            }
        }
    }
}
