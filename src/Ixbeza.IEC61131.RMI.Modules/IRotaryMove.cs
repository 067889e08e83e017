/*
 * Declares RotaryType and a rotary move that takes a type, a revolution count, a position and
 * motion limits.
 */
using System;



namespace Ixbeza.IEC61131.RMI.Modules
{
    public enum RotaryType: int
    {
        shortest = 0,
        /// <summary>
        /// The members are numbered implicitly: longest is 1, positive 2 and negative 3.
        /// </summary>
        longest,
        positive,
        negative,
    };


    public interface IRotaryMove
    {
        ulong MoveRotary(String axisGroup,
                                      short type,
                                      int nRevs,
                                      double pos,
                                      double vel,
                                      double accel,
                                      double decel);
    }
}
