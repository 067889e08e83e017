/*
 * Holds an axis's torque, force and position-error limits, and bounds each numeric value in its
 * setter. Torque and force limits are clamped to 1 to 800, and the position completion window is
 * kept at 0.000001 or above. The maximum position error depends on the CheckForPositionError
 * switch, whose setter re-assigns it, so constructors must set the switch before the error value.
 * A second constructor converts Version1 limit data.
 */
using System;
using WelvaRel.ProjectInfo.AxisInfo;
using GaltaLix.Events;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
  [Serializable]
  public class LimitData : NotifyPropertyChanged, ILimitData
  {
    #region Private Fields

    bool _UseTorqueLimits;
    double _ForwardTorqueLimit;
    double _ReverseTorqueLimit;
    bool _UseForceLimits;
    double _ForwardForceLimit;
    double _ReverseForceLimit;

    double _PositionCompletionWindow;
    bool _CheckForPositionError;
    double _MaximumPositionError;
    bool useHardwareOverTravels;

    #endregion
    #region Public Properties

    public bool UseTorqueLimits
    {
      get { return _UseTorqueLimits; }
      set { SetProperty<bool>(ref _UseTorqueLimits, value); }
    }

    public double ForwardTorqueLimit
    {
      get { return _ForwardTorqueLimit; }
      set 
      {
        // Clamps to 1 to 800, so 900 stores 800 and 0.5 stores 1; the reverse torque limit and
        // both force limits use the same bounds.
        if (value > 800) { SetProperty<double>(ref _ForwardTorqueLimit, 800); return; }
        if (value < 1) { SetProperty<double>(ref _ForwardTorqueLimit, 1); return; }
        SetProperty<double>(ref _ForwardTorqueLimit, value);
      }
    }
    
    public double ReverseTorqueLimit
    {
      get { return _ReverseTorqueLimit; }
      set 
      {
        if (value > 800) { SetProperty<double>(ref _ReverseTorqueLimit, 800); return; }
        if (value < 1) { SetProperty<double>(ref _ReverseTorqueLimit, 1); return; }
        SetProperty<double>(ref _ReverseTorqueLimit, value); 
      }
    }

    public bool UseForceLimits
    {
      get { return _UseForceLimits; }
      set { SetProperty<bool>(ref _UseForceLimits, value); }
    }

    public double ForwardForceLimit
    {
      get { return _ForwardForceLimit; }
      set
      {
        if (value > 800) { SetProperty<double>(ref _ForwardForceLimit, 800); return; }
        if (value < 1) { SetProperty<double>(ref _ForwardForceLimit, 1); return; }
        SetProperty<double>(ref _ForwardForceLimit, value);
      }
    }

    public double ReverseForceLimit
    {
      get { return _ReverseForceLimit; }
      set
      {
        if (value > 800) { SetProperty<double>(ref _ReverseForceLimit, 800); return; }
        if (value < 1) { SetProperty<double>(ref _ReverseForceLimit, 1); return; }
        SetProperty<double>(ref _ReverseForceLimit, value);
      }
    }

    public double PositionCompletionWindow
    {
      get { return _PositionCompletionWindow; }
      set 
      {
        // Values below 0.000001, including zero and negatives, are raised to 0.000001, so the
        // window stays positive.
        if (value < 0.000001) { SetProperty<double>(ref _PositionCompletionWindow, 0.000001); return; }

        SetProperty<double>(ref _PositionCompletionWindow,value);
      }
    }

    public bool CheckForPositionError
    {
      get { return _CheckForPositionError; }
      set
      {
        SetProperty<bool>(ref _CheckForPositionError,value);
        // Re-assigning the stored error re-runs its rule under the new switch state, so turning
        // the check off resets the error to 0.
        this.MaximumPositionError = _MaximumPositionError;
      }
    }

    public double MaximumPositionError
    {
      get { return _MaximumPositionError; }
      set 
      {
        // With checking on, negatives become 0 and other values are kept, so -2 stores 0 and 3.5
        // stays 3.5. With checking off, any value stores 0.
        if (this.CheckForPositionError)
        {
          if (value < 0 && this.CheckForPositionError) { SetProperty<double>(ref _MaximumPositionError, 0); return; }
          SetProperty<double>(ref _MaximumPositionError, value);
        }
        else
        {
          SetProperty<double>(ref _MaximumPositionError, 0);
        }
      }
    }

    public bool UseHardwareOverTravels
    {
      get{ return this.useHardwareOverTravels; }
      set { SetProperty<bool>(ref this.useHardwareOverTravels,value); }
    }
    #endregion

    #region Constructors

    public LimitData()
    {
      this.UseTorqueLimits = false;
      this.ForwardTorqueLimit = 800;
      this.ReverseTorqueLimit = 800;
      this.UseForceLimits = false;
      this.ForwardForceLimit = 50;
      this.ReverseForceLimit = 50;
      this.PositionCompletionWindow = .100;
      // The switch is set before MaximumPositionError because the error setter reads it.
      this.CheckForPositionError = false;
      this.MaximumPositionError = 0;
      this.UseHardwareOverTravels = false;
    }

    /// <summary>
    /// Copies the Version1 limits through the clamping setters, so out-of-range old values are
    /// bounded. UseForceLimits is set to false here instead of being copied.
    /// </summary>
    public LimitData(LimitDataV1 oldLimitData)
    {
      this.UseTorqueLimits = oldLimitData.UseTorqueLimits;
      this.ForwardTorqueLimit = oldLimitData.ForwardTorqueLimit;
      this.ReverseTorqueLimit = oldLimitData.ReverseTorqueLimit;
      this.UseForceLimits = false;
      this.ForwardForceLimit = oldLimitData.ForwardForceLimit;
      this.ReverseForceLimit = oldLimitData.ReverseForceLimit;

      this.PositionCompletionWindow = oldLimitData.PositionCompletionWindow;
      // Assigned before MaximumPositionError so that the old error is kept only if checking was
      // enabled; otherwise it becomes 0.
      this.CheckForPositionError = oldLimitData.CheckForPositionError;
      this.MaximumPositionError = oldLimitData.MaximumPositionError;
      this.UseHardwareOverTravels = oldLimitData.UseHardwareOverTravels;
    }

    #endregion
  }
}
