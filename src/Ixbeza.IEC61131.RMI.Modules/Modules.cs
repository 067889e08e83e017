/*
 * Defines three int-backed enums: limit kinds, unit conversion kinds, and a Target of current or
 * after reboot.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public enum LimitType : int
    {
        position = 0,
        velocity,
        acceleration,
        torque
    };


    public enum UnitConversionType : int
    {
        pos = 0,
        trq
    };


    public enum Target: int
    {
        current = 0,
        after_reboot = 1
    };
}
