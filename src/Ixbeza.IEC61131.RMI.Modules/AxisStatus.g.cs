// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // Axis Status Type 
  [System.Xml.Serialization.XmlRoot]
  public class AxisStatus
  {
    public AxisStatus(){}

      [System.Xml.Serialization.XmlElement("enabled")]
      public bool enabled; 

      [System.Xml.Serialization.XmlElement("fault")]
      public bool fault; 

      [System.Xml.Serialization.XmlElement("warning")]
      public bool warning; 

      [System.Xml.Serialization.XmlElement("moving")]
      public bool moving; 

      [System.Xml.Serialization.XmlElement("power")]
      public bool power; 

      [System.Xml.Serialization.XmlElement("onTarget")]
      public bool onTarget; 

      [System.Xml.Serialization.XmlElement("motionDone")]
      public bool motionDone; 

      [System.Xml.Serialization.XmlElement("latchCmp")]
      public bool latchCmp; 

      [System.Xml.Serialization.XmlElement("cmdReady")]
      public bool cmdReady; 

      [System.Xml.Serialization.XmlElement("mLock")]
      public bool mLock; 

      [System.Xml.Serialization.XmlElement("zPoint")]
      public bool zPoint; 

      [System.Xml.Serialization.XmlElement("posSet")]
      public bool posSet; 

      [System.Xml.Serialization.XmlElement("trqLim")]
      public bool trqLim; 

      [System.Xml.Serialization.XmlElement("positiveLim")]
      public bool positiveLim; 

      [System.Xml.Serialization.XmlElement("negativeLim")]
      public bool negativeLim; 

    }  
}
