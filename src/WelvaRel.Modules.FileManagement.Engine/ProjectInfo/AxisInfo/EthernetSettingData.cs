/*
 * Holds two Ethernet ports and a default gateway for an axis. Each port is exposed twice: as an
 * interface property that XmlSerializer skips, and as a concrete EthernetPort property written as
 * the PortA or PortB element.
 */
using System;
using WelvaRel.ProjectInfo.AxisInfo;
using GaltaLix.Events;
using System.Xml.Serialization;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
  [Serializable]
  public class EthernetSettingData : NotifyPropertyChanged, IEthernetSettingData
  {
    #region Private Fields

    IEthernetPort _PortA;
    IEthernetPort _PortB;
    string _DefaultGateway;

    #endregion

    #region Public Properties

    [XmlIgnore]
    public IEthernetPort PortA
    {
      get { return _PortA; }
      private set { SetProperty<IEthernetPort>(ref _PortA, value); }
    }

    [XmlElement("PortA")]
    public EthernetPort SerializablePortA
    {
      // The as cast yields null if the port is some other IEthernetPort implementation, so that
      // port's data would not be written.
      get { return PortA as EthernetPort; }
      set { PortA = value; }
    }

    [XmlIgnore]
    public IEthernetPort PortB
    {
      get { return _PortB; }
      private set { SetProperty<IEthernetPort>(ref _PortB, value); }
    }

    [XmlElement("PortB")]
    public EthernetPort SerializablePortB
    {
      get { return PortB as EthernetPort; }
      set { PortB = value; }
    }

    public string DefaultGateway
    {
      get { return _DefaultGateway; }
      set { SetProperty<string>(ref _DefaultGateway, value); }
    }

    #endregion

    #region Constructors

    public EthernetSettingData() 
    {
      // Both ports are created here so that neither is null before assignment or deserialization
      // replaces them.
      PortA = new EthernetPort();
      PortB = new EthernetPort();
      DefaultGateway = string.Empty;
    }
    
    #endregion
  }
}
