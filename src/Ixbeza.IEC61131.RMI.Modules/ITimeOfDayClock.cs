/*
 * Declares get and set pairs for the time, the date and an integer zone offset.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface ITimeOfDayClock
    {
        void SetTime(SystemTime time);

        SystemTime GetTime();

        void SetDate(SystemDate date);

        SystemDate GetDate();

        void SetZone(int offset);

        int GetZone();
    }
}
