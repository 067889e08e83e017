/*
 * Holds a step's pre-move wait and set flags. Each flag is exposed as an interface that
 * XmlSerializer skips, and is mirrored by a concrete ProjectFlag property written as the WaitFlag
 * or SetFlag element.
 */
using System;
using WelvaRel.ProjectInfo.StepInfo;
using GaltaLix.Events;
using System.Xml.Serialization;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo
{
  [Serializable]
  public class PreMove : NotifyPropertyChanged, IPreMove
  {
    #region Private Fields

    IProjectFlag _WaitFlag;
    IProjectFlag _SetFlag;
    
    #endregion

    #region Public Properties
    
    [XmlIgnore]
    public IProjectFlag WaitFlag
    {
      get { return _WaitFlag; }
      private set { SetProperty<IProjectFlag>(ref _WaitFlag, value); }
    }

    [XmlElement("WaitFlag")]
    public ProjectFlag SerializableWaitFlag
    {
      // Yields null when the flag is some other IProjectFlag implementation.
      get { return WaitFlag as ProjectFlag; }
      set { WaitFlag = value; }
    }

    [XmlIgnore]
    public IProjectFlag SetFlag
    {
      get { return _SetFlag; }
      private set { SetProperty<IProjectFlag>(ref _SetFlag, value); }
    }

    [XmlElement("SetFlag")]
    public ProjectFlag SerializableSetFlag
    {
      get { return SetFlag as ProjectFlag; }
      set { SetFlag = value; }
    }

    #endregion

    #region Constructors

   
    public PreMove() 
    {
      // Both flags start with number 1 from ProjectFlag's default constructor.
      WaitFlag = new ProjectFlag();
      SetFlag = new ProjectFlag();
    }

    #endregion
  }
}
