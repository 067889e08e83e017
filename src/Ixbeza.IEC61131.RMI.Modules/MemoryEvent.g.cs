// This is generated code, do not edit it!

using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
  // Memory Event 
  [System.Xml.Serialization.XmlRoot]
  public class MemoryEvent
  {
    public MemoryEvent(){}

      [System.Xml.Serialization.XmlElement("bytesFree")]
      public UInt64 bytesFree; 

      [System.Xml.Serialization.XmlElement("maxBlockSize")]
      public UInt64 maxBlockSize; 

    }  
}
