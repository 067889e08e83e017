// This is generated code, do not edit it!

using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // Axis Data Event 
  [System.Xml.Serialization.XmlRoot]
  public class AxisDataEvent
  {
    public AxisDataEvent(){}

      [System.Xml.Serialization.XmlElement("axis")]
      public string axis; 

      [System.Xml.Serialization.XmlElement("data")]
      public AxisData data; 

    }  
}
