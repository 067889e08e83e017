/*
 * Declares two parameterless calls, one to reset and one to stop the PLC.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface IPLCManager
    {
        void ResetPLC();

        void StopPLC();
    }
}
