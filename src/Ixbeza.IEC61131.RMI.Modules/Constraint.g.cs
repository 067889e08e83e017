// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // Constraint Type 
  [System.Xml.Serialization.XmlRoot]
  public class Constraint
  {
    public Constraint(){}

      [System.Xml.Serialization.XmlElement("positive")]
      public double positive; 

      [System.Xml.Serialization.XmlElement("negative")]
      public double negative; 

      [System.Xml.Serialization.XmlElement("enabled")]
      public bool enabled; 

    }  
}
