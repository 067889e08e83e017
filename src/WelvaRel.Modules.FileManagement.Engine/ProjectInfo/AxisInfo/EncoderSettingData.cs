/*
 * Holds one axis's encoder and brake settings, in which two values depend on a switch. The
 * multi-turn limit is bounded to 0 to 65535 only while absolute encoder data is used, and is
 * pinned to 65535 otherwise. The brake delay is clamped and rounded only while the motor brake is
 * enabled, and is pinned to 50 otherwise. Each switch's setter re-assigns its dependent value, so
 * the rule is re-applied whenever the switch changes. For that reason both constructors must set
 * each switch before its dependent value.
 */
#region using directives

using GaltaLix.Events;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;
using System;
using WelvaRel.ProjectInfo.AxisInfo;

#endregion

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
  [Serializable]
  public class EncoderSettingData : NotifyPropertyChanged, IEncoderSettingData
  {
    #region Private Fields

    bool _UseAbsoluteEncoderData;
    bool _UseAbsoluteAsSingleTurn;
    int _MultiTurnLimitSetting;
    int _BrakeDelaySetting;
    MotorDirections _MotorDirection;
    SerialResolutionTypes _SerialResolution;
    MotorDirections _LinearScaleDirection;
    bool _MotorBrakeEnabled;
    bool _HallSensorsEnabled;

    #endregion


    #region Public Properties

    public bool UseAbsoluteEncoderData
    {
      get { return _UseAbsoluteEncoderData; }
      set
      {
        SetProperty<bool>(ref _UseAbsoluteEncoderData, value);
        // Re-assigning the stored limit runs it through the MultiTurnLimitSetting setter under the
        // new switch state, so switching off turns any stored limit into 65535.
        this.MultiTurnLimitSetting = _MultiTurnLimitSetting;
        //if we don't use the absolute encoder data, then we don't use the absolute encoder as single turn
        if (!value) { this.UseAbsoluteAsSingleTurn = false; }
      }
    }


    public bool UseAbsoluteAsSingleTurn
    {
      get { return _UseAbsoluteAsSingleTurn; }
      set { SetProperty<bool>(ref _UseAbsoluteAsSingleTurn, value); }
    }

    public int MultiTurnLimitSetting
    {
      get { return _MultiTurnLimitSetting; }
      set
      {
        // Example: 70000 becomes 65535 and -4 becomes 0. The single-turn switch does not change
        // the result, since both negative cases store 0.
        if (this.UseAbsoluteEncoderData)
        {
          if (value > 65535) { SetProperty<int>(ref _MultiTurnLimitSetting, 65535); return; }
          if (value < 0 && !this.UseAbsoluteAsSingleTurn) { SetProperty<int>(ref _MultiTurnLimitSetting, 0); return; }
          if (value < 0 && this.UseAbsoluteAsSingleTurn) { SetProperty<int>(ref _MultiTurnLimitSetting, 0); return; }

          SetProperty<int>(ref _MultiTurnLimitSetting, value);
        }
        else
        {
          SetProperty<int>(ref _MultiTurnLimitSetting, 65535);
        }        
      }
    }

    public int BrakeDelaySetting
    {
      get { return _BrakeDelaySetting; }
      set
      {
        if (this.MotorBrakeEnabled)
        {
          //make sure we don't exceed the bounds and make it a multiple of 10
          value = value <= 500 ? value : 500;
          value = value >= 0 ? value : 0;

          // Rounds to the nearest multiple of 10, with a remainder of 5 going up: 47 becomes 50
          // and 44 becomes 40. Clamping to 0 first keeps the remainder non-negative, and values
          // from 495 to 500 round to 500, so the upper bound still holds.
          int remainder = value % 10;
          if (remainder < 5) { SetProperty<int>(ref _BrakeDelaySetting, value - remainder); return; }
          else { SetProperty<int>(ref _BrakeDelaySetting, value + 10 - remainder); return; }
        }
        else
        {
          SetProperty<int>(ref _BrakeDelaySetting, 50);
        }
      }
    }

    public MotorDirections MotorDirection
    {
      get { return _MotorDirection; }
      set { SetProperty<MotorDirections>(ref _MotorDirection, value); }
    }

    public SerialResolutionTypes SerialResolution
    {
      get { return _SerialResolution; }
      set { SetProperty<SerialResolutionTypes>(ref _SerialResolution, value); }
    }

    public MotorDirections LinearScaleDirection
    {
      get { return _LinearScaleDirection; }
      set { SetProperty<MotorDirections>(ref _LinearScaleDirection, value); }
    }

    public bool MotorBrakeEnabled
    {
      get { return _MotorBrakeEnabled; }
      set 
      { 
        SetProperty<bool>(ref _MotorBrakeEnabled, value);
        // Re-applies the delay rule for the new state: disabling stores 50, and enabling clamps
        // and rounds the stored delay.
        this.BrakeDelaySetting = _BrakeDelaySetting;
      }
    }

    public bool HallSensorsEnabled
    {
      get { return _HallSensorsEnabled; }
      set { SetProperty<bool>(ref _HallSensorsEnabled, value); }
    }

    #endregion

    #region Constructor

    public EncoderSettingData()
    {
      this.UseAbsoluteEncoderData = false;
      this.UseAbsoluteAsSingleTurn = false;
      // Absolute data was switched off just above, so this goes through the pinned branch and
      // stores 65535 whatever value is passed.
      this.MultiTurnLimitSetting = 65535;
      this.MotorDirection = MotorDirections.Normal;
      this.MotorBrakeEnabled = true;
      this.HallSensorsEnabled = true;
      this.LinearScaleDirection = MotorDirections.Normal;
      this.BrakeDelaySetting = 50;
      this.SerialResolution = SerialResolutionTypes.Sixteen;

    }

    /// <summary>
    /// Copies the Version1 settings with each switch assigned before its dependent value. An old
    /// multi-turn limit or brake delay is therefore kept (clamped, and rounded for the delay) only
    /// if its switch was on; otherwise it becomes 65535 or 50.
    /// </summary>
    public EncoderSettingData(EncoderSettingDataV1 oldEncoderSettings)
    {
      this.UseAbsoluteEncoderData = oldEncoderSettings.UseAbsoluteEncoderData;
      this.UseAbsoluteAsSingleTurn = oldEncoderSettings.UseAbsoluteAsSingleTurn;
      this.MultiTurnLimitSetting = oldEncoderSettings.MultiTurnLimitSetting;
      this.MotorDirection = oldEncoderSettings.MotorDirection;
      this.MotorBrakeEnabled = oldEncoderSettings.MotorBrakeEnabled;
      // These three are set to fixed values rather than read from the old object; hall sensors
      // start off here but on in the default constructor.
      this.HallSensorsEnabled = false;
      this.LinearScaleDirection = MotorDirections.Normal;
      this.BrakeDelaySetting = oldEncoderSettings.BrakeDelaySetting;
      this.SerialResolution = SerialResolutionTypes.Sixteen;


    }
    #endregion

  }
}
