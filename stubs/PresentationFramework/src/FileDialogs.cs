// STAND-IN, not WPF: Mono has no PresentationFramework, so a method that names its file dialogs
// cannot even be compiled there. This holds only the dialog members the async methods call, so that the tests
// can run Save As; it is copied beside the tests alone, never beside the program. No window can be
// shown here, so ShowDialog answers as a closed dialog does (no choice made).
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace Microsoft.Win32
{
    public abstract class CommonDialog
    {
        public bool? ShowDialog()
        {
            return null;
        }
    }

    public abstract class FileDialog : CommonDialog
    {
        public bool CheckFileExists { get; set; }
        public bool CheckPathExists { get; set; }
        public string Title { get; set; }
        public string Filter { get; set; }
        public int FilterIndex { get; set; }
        public string DefaultExt { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
    }

    public sealed class SaveFileDialog : FileDialog
    {
    }
}
