/*
 * Declares a velocity move for an axis group that takes vel and tLimit arrays and returns a ulong.
 */
using System;



namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface IVelocityMove
    {
        ulong MoveVelocity(String axisGroup,
                                      double[]vel,
                                      double[]tLimit);
    }
}
