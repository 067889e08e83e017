using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Sends a single field-less command to the "MotionManager" module.
/// </summary>
public class MotionManager : IMotionManager
{
   public class CommTypes
   {
    //Commands
    [XmlRoot("abortAllMotion")]
    public class AbortAllMotion
    {
    }
   }
   protected Connection connection_;
   public MotionManager(Connection c)
   {
      connection_ = c;
   }

/******************************************
    Abort all motion stops all motion
    instructions at the best rate possible
    while not causing any undue damage to the
    robot. Objects given the all motion abort
    command will finish the current path being
    executed, but will not start the next path
    that follows. The motion pointer will be
    set at the first item after the last path
    finished from interupting the abort. A
    variable must be used the return the path
    state and right an appropriate conditional
    in the method for the robot to resume as
    expected.
******************************************/
   public virtual void AbortAllMotion()
   {
      CommTypes.AbortAllMotion c = new CommTypes.AbortAllMotion();
      // Only an AckReply is expected; a MessageError is turned into an Exception carrying the
      // device's message.
      Object r = connection_.Send("MotionManager", c, typeof(AckReply));
      if(r is MessageError) throw new Exception( ((MessageError)r).returned );

   }
}
}
