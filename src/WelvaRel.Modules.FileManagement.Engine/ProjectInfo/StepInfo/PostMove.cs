/*
 * Holds a step's post-move settings: a wait flag, a set flag and an optional time delay. Both
 * flags are exposed as interfaces that XmlSerializer skips, and are mirrored by concrete
 * ProjectFlag properties written as the WaitFlag and SetFlag elements. TimeDelay is stored without
 * bounds.
 */
using System;
using WelvaRel.ProjectInfo.StepInfo;
using GaltaLix.Events;
using System.Xml.Serialization;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo
{
  [Serializable]
  public class PostMove : NotifyPropertyChanged, IPostMove
  {
    #region Private Fields

    IProjectFlag _WaitFlag;
    IProjectFlag _SetFlag;
    bool _EnableTimeDelay;
    int _TimeDelay;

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
      // Yields null if the flag is some other IProjectFlag implementation, and the SetFlag mirror
      // behaves the same way.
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

    public bool EnableTimeDelay
    {
      get { return _EnableTimeDelay; }
      set { SetProperty<bool>(ref _EnableTimeDelay, value); }
    }

    public int TimeDelay
    {
      get { return _TimeDelay; }
      set { SetProperty<int>(ref _TimeDelay, value); }
    }

    #endregion
   
    #region Constructors

    public PostMove() 
    {
      WaitFlag = new ProjectFlag();
      SetFlag = new ProjectFlag();
      // EnableTimeDelay is not assigned here, so it keeps bool's default of false.
      TimeDelay = 0;
    }

    #endregion
  }
}
