/*
 * Declares four linear moves for a named axis group, each returning a ulong. The plain variants
 * take a single velocity, acceleration and deceleration. The WithConstraints variants take arrays
 * for these, and the ByFrame variants add a frame name.
 */
using System;



namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface ILinearMove
    {
        /// <summary>
        /// pos is an array, while vel, accel and decel are single scalars for the whole move.
        /// </summary>
        ulong MoveLinear(String axisGroup,
                                      double[] pos,
                                      double vel,
                                      double accel,
                                      double decel);

        /// <summary>
        /// Same shape as MoveLinear except that vel, accel and decel are arrays.
        /// </summary>
        ulong MoveLinearWithConstraints(String axisGroup,
                                                     double[] pos,
                                                     double[] vel,
                                                     double[] accel,
                                                     double[] decel);

        /// <summary>
        /// Adds a frame name between the axis group and the position array.
        /// </summary>
        ulong MoveLinearByFrame(String axisGroup,
                                             String frame,
                                             double[] pos,
                                             double vel,
                                             double accel,
                                             double decel);

        ulong MoveLinearByFrameWithConstraints(String axisGroup,
                                                            String frame,
                                                            double[] pos,
                                                            double[] vel,
                                                            double[] accel,
                                                            double[] decel);
    }
}
