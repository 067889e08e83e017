/*
 * Holds a step's branch settings: a flag plus two step numbers named for the true and false
 * outcomes, each clamped to 0 to 200. The flag is exposed as an interface that XmlSerializer
 * skips, and is mirrored by a concrete ProjectFlag property written as the JumpBranchFlag element.
 */
using System;
using WelvaRel.ProjectInfo.StepInfo;
using GaltaLix.Events;
using System.Xml.Serialization;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo
{
  [Serializable]
  public class Branching : NotifyPropertyChanged, IBranching
  {
    #region Private Fields

    IProjectFlag _JumpBranchFlag;
    int _JumpFlagTrueStepNumber;
    int _NextFalseStepNumber;

    #endregion

    #region Public properties
    [XmlIgnore]
    public IProjectFlag JumpBranchFlag
    {
      get { return _JumpBranchFlag; }
      private set { SetProperty<IProjectFlag>(ref _JumpBranchFlag, value); }
    }

    public int NextTrueStepNumber
    {
      get { return _JumpFlagTrueStepNumber; }
      set
      {
        // Out-of-range values are clamped, so -3 stores 0 and 250 stores 200; NextFalseStepNumber
        // uses the same rule.
        if (value >= 0 && value <= 200) { SetProperty<int>(ref _JumpFlagTrueStepNumber, value); return; }
        if (value < 0) { SetProperty<int>(ref _JumpFlagTrueStepNumber, 0); return; }
        if (value > 200) { SetProperty<int>(ref _JumpFlagTrueStepNumber, 200); return; }
      }
    }

    [XmlElement("JumpBranchFlag")]
    public ProjectFlag SerializableJumpBranchFlag
    {
      // Yields null if the flag is some other IProjectFlag implementation.
      get { return JumpBranchFlag as ProjectFlag; }
      set { JumpBranchFlag = value; }
    }

    public int NextFalseStepNumber
    {
      get { return _NextFalseStepNumber; }
      set
      {
        if (value >= 0 && value <= 200) { SetProperty<int>(ref _NextFalseStepNumber, value); return; }
        if (value < 0) { SetProperty<int>(ref _NextFalseStepNumber, 0); return; }
        if (value > 200) { SetProperty<int>(ref _NextFalseStepNumber, 200); return; }
      }
    }

    #endregion

    #region Constructor

    public Branching()
    {
      // The new flag gets number 1 from ProjectFlag's default constructor.
      JumpBranchFlag = new ProjectFlag();
      NextTrueStepNumber = 0;
      NextFalseStepNumber = 0;
    }

    #endregion
  }
}
