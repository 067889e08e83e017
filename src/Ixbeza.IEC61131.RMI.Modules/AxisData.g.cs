// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // Axis Data Type 
  [System.Xml.Serialization.XmlRoot]
  public class AxisData
  {
    public AxisData(){}

      [System.Xml.Serialization.XmlElement("pos")]
      public double pos; 

      [System.Xml.Serialization.XmlElement("vel")]
      public double vel; 

      [System.Xml.Serialization.XmlElement("posErr")]
      public double posErr; 

      [System.Xml.Serialization.XmlElement("trq")]
      public double trq; 

    }  
}
