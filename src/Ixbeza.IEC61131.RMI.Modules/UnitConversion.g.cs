// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // UnitConversion Type 
  [System.Xml.Serialization.XmlRoot]
  public class UnitConversion
  {
    public UnitConversion(){}

      [System.Xml.Serialization.XmlElement("scale")]
      public double scale; 

      [System.Xml.Serialization.XmlElement("offset")]
      public double offset; 

    }  
}
