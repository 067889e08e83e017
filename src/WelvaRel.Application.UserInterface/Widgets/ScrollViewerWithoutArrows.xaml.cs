using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Widgets
{
    /// <summary>
    /// A scroll viewer whose scroll bars have no arrow buttons.
    /// </summary>
    public partial class ScrollViewerWithoutArrows : ScrollViewer
    {
        public ScrollViewerWithoutArrows()
        {
            InitializeComponent();
        }
    }
}
