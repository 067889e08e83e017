// This is generated code, do not edit it!

using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // Axis Status Event 
  [System.Xml.Serialization.XmlRoot]
  public class AxisStatusEvent
  {
    public AxisStatusEvent(){}

      [System.Xml.Serialization.XmlElement("axis")]
      public string axis; 

      [System.Xml.Serialization.XmlElement("status")]
      public AxisStatus status; 

    }  
}
