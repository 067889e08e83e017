using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.FileManagementCommunication
{
    /// <summary>
    /// Saves the active project to a newly chosen file.
    /// </summary>
    [InheritedExport]
    public interface ISaveProjectAsMethod
    {
        void Enqueue();
    }
}
