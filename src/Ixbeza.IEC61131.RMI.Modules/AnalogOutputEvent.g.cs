// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // Analog Output Event 
  [System.Xml.Serialization.XmlRoot]
  public class AnalogOutputEvent
  {
    public AnalogOutputEvent(){}

      [System.Xml.Serialization.XmlElement("id")]
      public UInt64 id; 

      [System.Xml.Serialization.XmlElement("val")]
      public double val; 

    }  
}
