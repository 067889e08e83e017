namespace WelvaRel.Modules.FileManagement.Engine
{
    /// <summary>
    /// The file management engine of this assembly.
    /// </summary>
    public interface IEngine
    {
    }
}
