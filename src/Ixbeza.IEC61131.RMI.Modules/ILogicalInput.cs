/*
 * Declares reading a ulong by id and adding or removing InputEvent handlers registered with an id
 * and a mask.
 */
using Ixbeza.IEC61131.RMI.Util;



namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface ILogicalInput
    {
        ulong Read(ulong id);

        void AddInputEventHandler(Subscriber<InputEvent>.EventOccurred handler, ulong id, ulong mask);

        void RemoveInputEventHandler(Subscriber<InputEvent>.EventOccurred handler, ulong id, ulong mask);
    }
}
