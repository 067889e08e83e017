// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // MotionStatus Type 
  [System.Xml.Serialization.XmlRoot]
  public class MoveStatus
  {
    public MoveStatus(){}

      [System.Xml.Serialization.XmlElement("started")]
      public bool started; 

      [System.Xml.Serialization.XmlElement("completed")]
      public bool completed; 

      [System.Xml.Serialization.XmlElement("aborted")]
      public bool aborted; 

      [System.Xml.Serialization.XmlElement("inPosition")]
      public bool inPosition; 

      [System.Xml.Serialization.XmlElement("inVelocity")]
      public bool inVelocity; 

    }  
}
