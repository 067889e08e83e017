/*
 * Declares a single parameterless call that initializes SRAM.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface ISystemUtility
    {
        void InitializeSRAM();
    }
}
