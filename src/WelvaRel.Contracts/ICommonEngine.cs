using System.ComponentModel.Composition;

namespace WelvaRel
{
    /// <summary>
    /// Start and stop of an engine; the application deinitializes every engine on exit.
    /// </summary>
    [InheritedExport]
    public interface ICommonEngine
    {
        void Initialize();
        void Deinitialize();
    }
}
