/*
 * Declares a torque move for an axis group that takes trq and vLimit arrays and returns a ulong.
 */
using System;



namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface ITorqueMove
    {
        ulong MoveTorque(String axisGroup,
                                      double[] trq,
                                      double[] vLimit);
    }
}
