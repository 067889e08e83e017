/*
 * Declares reading and masked writing of ulong values by id, plus adding or removing OutputEvent
 * handlers keyed by id and mask.
 */
using Ixbeza.IEC61131.RMI.Util;



namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface ILogicalOutput
    {
        ulong Read(ulong id);

        void Write(ulong id,
                       ulong val,
                       ulong mask);

        void AddOutputEventHandler(Subscriber<OutputEvent>.EventOccurred handler, ulong id, ulong mask);

        void RemoveOutputEventHandler(Subscriber<OutputEvent>.EventOccurred handler, ulong id, ulong mask);
    }
}
