/*
 * Holds a numbered flag with an enable switch, a description and a state. The number is clamped to
 * 1 to 90, and the constructors derive the default description from it.
 */
using System;
using WelvaRel.ProjectInfo.StepInfo;
using GaltaLix.Events;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo
{
  [Serializable]
  public class ProjectFlag : NotifyPropertyChanged, IProjectFlag, IFlag
  {
    bool _EnableFlag;
    int _Number;
    string _Description;
    FlagStates _State;

    public bool EnableFlag
    {
      get { return _EnableFlag; }
      set { SetProperty<bool>(ref _EnableFlag, value); }
    }

    public int Number
    {
      get { return _Number; }
      set
      {
        if (value >= 1 && value <= 90) { SetProperty<int>(ref _Number, value); return; }
        if (value < 1) { SetProperty<int>(ref _Number, 1); return; }
        if (value > 90) { SetProperty<int>(ref _Number, 90); return; }
      }
    }

    public string Description
    {
      get { return _Description; }
      set { SetProperty<string>(ref _Description, value); }
    }

    public FlagStates State
    {
      get { return _State; }
      set { SetProperty<FlagStates>(ref _State, value); }
    }

    #region Constructors

    /// <summary>
    /// Chains to number 1, which gives the description Flag01.
    /// </summary>
    public ProjectFlag() : this(1) { }

    public ProjectFlag(int number)
    {
      EnableFlag = false;
      Number = number;
      // Built from the clamped Number, so 7 gives Flag07 and 120 gives Flag90. Later changes to
      // Number do not update it.
      Description = string.Format("Flag{0}",Number.ToString("D2"));
      State = FlagStates.Off;
    }

    #endregion
  }
}
