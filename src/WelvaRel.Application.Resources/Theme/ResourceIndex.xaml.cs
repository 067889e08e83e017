using System.Windows;

namespace WelvaRel.Application.Resources.Theme
{
    /// <summary>
    /// The theme: brushes, converter and styles. The application merges an instance into its
    /// resources for the keyed look-ups (StaticResource, DynamicResource, FindResource); the views
    /// take the styles through the static properties (x:Static).
    /// </summary>
    public partial class ResourceIndex : ResourceDictionary
    {
        private static readonly ResourceIndex _Instance = new ResourceIndex();

        public ResourceIndex()
        {
            InitializeComponent();
        }

        public static Style TitleBorderStyle
        {
            get { return (Style)_Instance["TitleBorderStyle"]; }
        }

        public static Style TitleButtonStyle
        {
            get { return (Style)_Instance["TitleButtonStyle"]; }
        }

        public static Style TitleTextBlockStyle
        {
            get { return (Style)_Instance["TitleTextBlockStyle"]; }
        }

        public static Style TextBlockPromptStyle
        {
            get { return (Style)_Instance["TextBlockPromptStyle"]; }
        }
    }
}
