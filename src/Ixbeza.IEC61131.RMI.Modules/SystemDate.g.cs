// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // SystemDate Type 
  [System.Xml.Serialization.XmlRoot]
  public class SystemDate
  {
    public SystemDate(){}

      [System.Xml.Serialization.XmlElement("year")]
      public Int32 year; 

      [System.Xml.Serialization.XmlElement("month")]
      public Int32 month; 

      [System.Xml.Serialization.XmlElement("day")]
      public Int32 day; 

    }  
}
