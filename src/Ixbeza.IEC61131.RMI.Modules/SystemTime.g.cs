// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // SystemTime Type 
  [System.Xml.Serialization.XmlRoot]
  public class SystemTime
  {
    public SystemTime(){}

      [System.Xml.Serialization.XmlElement("hour")]
      public Int32 hour; 

      [System.Xml.Serialization.XmlElement("minute")]
      public Int32 minute; 

      [System.Xml.Serialization.XmlElement("second")]
      public Int32 second; 

    }  
}
