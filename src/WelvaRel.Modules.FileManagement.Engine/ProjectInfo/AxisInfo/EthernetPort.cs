/*
 * Holds one Ethernet port's address and subnet mask as plain strings with no format checks, and
 * the constructor sets both to empty strings so neither starts out null.
 */
using System;
using WelvaRel.ProjectInfo.AxisInfo;
using GaltaLix.Events;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
  [Serializable]
  public class EthernetPort : NotifyPropertyChanged, IEthernetPort
  {
    #region Private Fields

    string _IpAddress;
    string _SubnetMask;

    #endregion

    #region Public Properties

    public string IPAddress
    {
      get { return _IpAddress; }
      set{SetProperty<string>(ref _IpAddress,value);}
    }

    public string SubnetMask
    {
      get { return _SubnetMask; }
      set { SetProperty<string>(ref _SubnetMask, value); }
    }

    #endregion

    #region Constructor

    public EthernetPort()
    {
      IPAddress = string.Empty;
      SubnetMask = string.Empty;
    }

    #endregion
  }
}
