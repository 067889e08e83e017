/*
 * Holds an axis's external encoder settings together with its transmission and load objects.
 * Transmission and Load are exposed as interfaces that XmlSerializer skips, and are mirrored by
 * concrete-typed properties that carry the Transmission and Load elements. The
 * counts-per-revolution setter keeps the value at 1 or more, while the other properties store what
 * they are given. A second constructor builds the object from the Version1 data.
 */
using System;
using WelvaRel.ProjectInfo.AxisInfo;
using GaltaLix.Events;
using System.Xml.Serialization;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
  [Serializable]
  public class ExternalEncoderData : NotifyPropertyChanged, IExternalEncoderData
  {
    #region Private Fields

    bool _EnableExternalEncoder;
    int _CountsPerRevolution;
    MotorDirections _EncoderDirection;
    EncoderPulseTrainTypes _PulseTrainType;
    LoadTypes _LoadType;
    DistanceUnits _Unit;
    ITransmissionData _Transmission;
    ILoadData _Load;

    #endregion

    #region Public Properties

    public bool EnableExternalEncoder
    {
      get { return _EnableExternalEncoder; }
      set{SetProperty<bool>(ref _EnableExternalEncoder, value);}
    }

    public int CountsPerRevolution
    {
      get { return _CountsPerRevolution; }
      set 
      {
        // Zero or negative counts become 1, so 0 and -5 both store 1, and a stored count is at
        // least 1 after any assignment.
        if (value > 0)
        {
          SetProperty<int>(ref _CountsPerRevolution, value);
        }
        else
        {
          SetProperty<int>(ref _CountsPerRevolution, 1);
        }
      }
    }

    public MotorDirections EncoderDirection
    {
      get { return _EncoderDirection; }
      set { SetProperty<MotorDirections>(ref _EncoderDirection, value); }
    }

    public EncoderPulseTrainTypes PulseTrainType
    {
      get { return _PulseTrainType; }
      set { SetProperty<EncoderPulseTrainTypes>(ref _PulseTrainType, value); }
    }

    public LoadTypes LoadType
    {
      get { return _LoadType; }
      set{SetProperty<LoadTypes>(ref _LoadType, value);}
    }

    public DistanceUnits Unit
    {
      get { return _Unit; }
      set { SetProperty<DistanceUnits>(ref _Unit, value); }
    }

    [XmlIgnore]
    public ITransmissionData Transmission
    {
      get { return _Transmission; }
      private set { SetProperty<ITransmissionData>(ref _Transmission, value); }
    }

    [XmlElement("Transmission")]
    public TransmissionData SerializableTransmission
    {
      // Returns null when Transmission holds some other ITransmissionData implementation, and
      // SerializableLoad behaves the same way for Load.
      get { return Transmission as TransmissionData; }
      set { Transmission = value; }
    }

    [XmlIgnore]
    public ILoadData Load
    {
      get { return _Load; }
      private set { SetProperty<ILoadData>(ref _Load, value); }
    }

    [XmlElement("Load")]
    public LoadData SerializableLoad
    {
      get { return Load as LoadData; }
      set { Load = value; }
    }

    #endregion

    #region Constructors
    /// <summary>
    /// Creates both nested objects first, so a new instance has non-null Transmission and Load, and
    /// then sets the defaults.
    /// </summary>
    public ExternalEncoderData() 
    {
      this.Transmission = new TransmissionData();
      this.Load = new LoadData(1,1,20);
      this.EncoderDirection = MotorDirections.Normal;
      this.PulseTrainType = EncoderPulseTrainTypes.Quadrature4;
      this.LoadType = LoadTypes.Linear;
      this.Unit = DistanceUnits.Meter;
      this.EnableExternalEncoder = true;
      this.CountsPerRevolution = 1000;
    }

    /// <summary>
    /// Transmission is taken over from the old object as it is, while Load is rebuilt through a
    /// LoadData constructor from the old load. Counts from the old data still pass through the
    /// minimum-of-1 rule.
    /// </summary>
    public ExternalEncoderData(ExternalEncoderDataV1 oldExternalEncoderData)
    {
      this.Transmission = oldExternalEncoderData.Transmission;
      this.Load = new LoadData(oldExternalEncoderData.Load);
      this.EncoderDirection = oldExternalEncoderData.EncoderDirection;
      this.PulseTrainType = oldExternalEncoderData.PulseTrainType;
      this.LoadType = oldExternalEncoderData.LoadType;
      this.Unit = oldExternalEncoderData.Unit;
      this.EnableExternalEncoder = oldExternalEncoderData.EnableExternalEncoder;
      this.CountsPerRevolution = oldExternalEncoderData.CountsPerRevolution;

    }

    #endregion
  }
}
