// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // Property Type 
  [System.Xml.Serialization.XmlRoot]
  public class Property
  {
    public Property(){}

      [System.Xml.Serialization.XmlElement("type")]
      public Int32 type; 

      [System.Xml.Serialization.XmlElement("value")]
      public string value; 

    }  
}
