/*
 * Groups an axis's optional settings: four nested setting objects plus power, regenerative
 * wattage, regen resistance, brake and phase values. Each nested object sits behind an
 * interface-typed property marked XmlIgnore and is exposed again through a concrete-typed twin
 * that XmlSerializer reads and writes, since XmlSerializer cannot handle interface-typed members.
 * Setting Power re-runs the wattage setter, which rounds to a multiple of 10 and caps the result
 * at Power. A version 1 constructor converts older option data.
 */
using System;
using System.Xml.Serialization;
using GaltaLix.Events;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
    /// <summary>
    /// Axis optional settings
    /// </summary>
    [Serializable]
    public class OptionData : NotifyPropertyChanged, IOptionData
    {
        #region Limits
        private ILimitData _Limits;

        /// <summary>
        /// Axis limit settings
        /// </summary>
        [XmlIgnore]
        public ILimitData Limits
        {
            get { return _Limits; }
            // The setter is private, so the nested object can be replaced only by the constructors
            // or by the serializable twin below.
            private set { SetProperty(ref _Limits, value); }
        }
        #endregion


        [XmlElement("Limits")]
        public LimitData SerializableLimits
        {
            // The as-cast yields null if Limits holds some other ILimitData implementation. The
            // setter swaps in the whole object read from the Limits element.
            get { return Limits as LimitData; }
            set { Limits = value; }
        }

        #region Encoder Settings
        private IEncoderSettingData _EncoderSettings;

        /// <summary>
        /// Axis encoder settings
        /// </summary>
        [XmlIgnore]
        public IEncoderSettingData EncoderSettings
        {
            get { return _EncoderSettings; }
            private set { SetProperty(ref _EncoderSettings, value); }
        }
        #endregion

        [XmlElement("EncoderSettings")]
        public EncoderSettingData SerializableEncoderSettings
        {
            get { return EncoderSettings as EncoderSettingData; }
            set { EncoderSettings = value; }
        }

        #region Tuning Settings
        private ITuningData _TuningSettings;

        /// <summary>
        /// Axis tuning settings
        /// </summary>
        [XmlIgnore]
        public ITuningData TuningSettings
        {
            get { return _TuningSettings; }
            private set { SetProperty(ref _TuningSettings, value); }
        }
        #endregion

        [XmlElement("TuningSettings")]
        public TuningData SerializableTuningSettings
        {
            get { return TuningSettings as TuningData; }
            set { TuningSettings = value; }
        }

        #region SCurve Settings
        private ISCurveData _SCurveSettings;

        /// <summary>
        /// Axis SCurve settings
        /// </summary>
        [XmlIgnore]
        public ISCurveData SCurveSettings
        {
            get { return _SCurveSettings; }
            private set { SetProperty(ref _SCurveSettings, value); }
        }
        #endregion


        [XmlElement("SCurveSettings")]
        public SCurveData SerializableSCurveSettings
        {
            get { return SCurveSettings as SCurveData; }
            set { SCurveSettings = value; }
        }

        #region Power
        private int _Power;

        /// <summary>
        /// Axis Power in Watts
        /// </summary>
        public int Power
        {
            get { return _Power; }
            set
            {
                // Power is stored first so the wattage clamp that follows compares against the new
                // value. For example, lowering Power to 50 turns a wattage of 80 into 50.
                SetProperty(ref _Power, value);
                // The wattage goes through its setter again, so it is clamped to the new power.
                PermissableRegenWattage = _PermissableRegenWattage;
                FirePropertyChanged("Power");
            }
        }
        #endregion

        #region PermissableRegenWattage
        private double _PermissableRegenWattage;

        /// <summary>
        /// Axis regen wattage allowed, this is used to dissipate extra energy
        /// </summary>
        public double PermissableRegenWattage
        {
            get { return _PermissableRegenWattage; }
            set
            {
                // Negative input becomes 0 by writing the field directly, without SetProperty, and
                // the notification at the end still reports it.
                if (value < 0)
                {
                    _PermissableRegenWattage = 0;
                }
                else if (value % 10 < 5)
                {

                    double remainder = value % 10;

                    // The rounded value goes through SetProperty first, and the direct write after
                    // it may then lower it to Power without another SetProperty call.
                    SetProperty(ref _PermissableRegenWattage, value - remainder);


                    //Ensure that there is no possibility for the regen wattage to be greater than power...this shouldnt be possible but just incase
                    _PermissableRegenWattage = Math.Min(value - remainder, Power);

                }
                else
                {
                    double remainder = value % 10;

                    // With Power 100, an input of 127 is rounded to 130 here and then overwritten
                    // with 100 by the next write.
                    SetProperty(ref _PermissableRegenWattage, value + 10 - remainder);


                    //Ensure that there is no possibility for the regen wattage to be greater than power...this shouldnt be possible but just incase
                    _PermissableRegenWattage = Math.Min(value + 10 - remainder, Power);
                }

                // This fires after every direct field write, so listeners are told the final,
                // possibly capped, value.
                FirePropertyChanged("PermissableRegenWattage");
            }
        }
        #endregion

        #region RegenResistance

        private double _RegenResistance;

        public double RegenResistance
        {
            get
            {
                return _RegenResistance;
            }
            set
            {
                // NaN fails the first comparison and becomes 655.35, which then passes the second.
                value = (value <= 655.35) ? value : 655.35; //maximum possible value (divides to 65535)
                value = (value >= 0.0) ? value : 0.0; //minimum possible value

                SetProperty(ref _RegenResistance, value);
                FirePropertyChanged("RegenResistance");
            }
        }
        #endregion

        #region DynamicBrakeCircuitEnabled

        private bool _DynamicBrakeCircuitEnabled;

        /// <summary>
        /// Axis Dynamic Brake Circuit enable setting stored in card
        /// </summary>
        public bool DynamicBrakeCircuitEnabled
        {
            get
            {
                return _DynamicBrakeCircuitEnabled;
            }
            set
            {
                SetProperty(ref _DynamicBrakeCircuitEnabled, value);
            }
        }

        #endregion

        #region PowerPhase

        private InputPowerPhases _PowerPhase;

        public InputPowerPhases PowerPhase
        {
            get
            {
                return _PowerPhase;
            }
            set
            {
                SetProperty(ref _PowerPhase, value);
            }
        }

        #endregion

        public OptionData()
        {
            // Parameterless constructor, used for new axes and by XmlSerializer. The nested
            // objects start at their own defaults, and deserialization replaces them through the
            // serializable twins.
            Limits = new LimitData();
            EncoderSettings = new EncoderSettingData();
            TuningSettings = new TuningData();
            SCurveSettings = new SCurveData();
            PermissableRegenWattage = 0;
            RegenResistance = 0;
            DynamicBrakeCircuitEnabled = true;
            PowerPhase = InputPowerPhases.SinglePhaseAC;
            // Power is assigned last and stays 0, so any wattage set later is capped to 0 until
            // Power is raised.
            Power = 0;
        }

        public OptionData(OptionDataV1 oldOptionData)
        {
            // Limits and encoder settings are rebuilt from their version 1 forms, while the tuning
            // and S-curve objects from the old data are assigned directly instead of being
            // rebuilt.
            Limits = new LimitData(oldOptionData.Limits);
            EncoderSettings = new EncoderSettingData(oldOptionData.EncoderSettings);
            // This must follow the EncoderSettings assignment because it writes to the newly
            // created object; in the version 1 record the value sits outside its encoder settings.
            EncoderSettings.SerialResolution = oldOptionData.SerialResolution;
            TuningSettings = oldOptionData.TuningSettings;
            SCurveSettings = oldOptionData.SCurveSettings;
            RegenResistance = oldOptionData.RegenResistance;
            DynamicBrakeCircuitEnabled = oldOptionData.DynamicBrakeCircuitEnabled;
            // Power and PermissableRegenWattage are not read from the old data and stay 0.
            PowerPhase = oldOptionData.PowerPhase;
        }
    }
}
