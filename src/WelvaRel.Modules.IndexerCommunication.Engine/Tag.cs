/*
 * Represents one value exchanged with the indexer, keyed by a Tags member. The constructor looks
 * up, from fixed switch tables, the tag's name string, its data type and whether it is a momentary
 * command, then seeds read and write values for that type. Writes go through
 * CheckAndConvertWriteValue, which parses the incoming value into the tag's type; on success the
 * value is stored and WriteValueUpdated is set. That flag stays true until a caller or ResetValues
 * sets it false.
 */
using GaltaLix.Events;
using WelvaRel.IndexerCommunication;
using System;

namespace WelvaRel.Modules.IndexerCommunication.Engine
{
    public class Tag : NotifyPropertyChanged, ITag
    {
        /// <summary>
        /// Id, Name and Type are fixed by the constructor; their setters are private.
        /// </summary>
        public Tags Id
        {
            get { return _Id; }
            private set { SetProperty(ref _Id, value); }
        }
        Tags _Id;

        public string Name
        {
            get { return _Name; }
            private set { SetProperty(ref _Name, value); }
        }
        string _Name;

        public TagTypes Type
        {
            get { return _Type; }
            private set { SetProperty(ref _Type, value); }
        }
        TagTypes _Type;

        /// <summary>
        /// Filled from GetMomentaryCmdBool, but the setter is public, so a caller can change it
        /// after construction.
        /// </summary>
        public bool IsMomentaryCmd
        {
            get { return _IsMomentaryCmd; }
            set { SetProperty(ref _IsMomentaryCmd, value); }
        }
        bool _IsMomentaryCmd;

        /// <summary>
        /// The setter does no conversion, so it holds whatever object is assigned, not necessarily
        /// the type named by Type.
        /// </summary>
        public object ReadValue
        {
            get { return _ReadValue; }
            set { SetProperty(ref _ReadValue, value); }
        }
        object _ReadValue;

        /// <summary>
        /// A value that does not parse as the tag's type is dropped silently: the previous
        /// WriteValue stays and WriteValueUpdated is not touched. On success the flag is set true
        /// even when the converted value equals the current one.
        /// </summary>
        public object WriteValue
        {
            get { return _WriteValue; }
            set
            {
                Object convertedValue;
                if (CheckAndConvertWriteValue(value, out convertedValue))
                {
                    WriteValueUpdated = true;
                    SetProperty(ref _WriteValue, convertedValue);
                }
            }
        }
        object _WriteValue;

        /// <summary>
        /// Set true by every accepted write, and set false in the shown code only by ResetValues or
        /// an outside caller.
        /// </summary>
        public bool WriteValueUpdated
        {
            get { return _WriteValueUpdated; }
            set { SetProperty(ref _WriteValueUpdated, value); }
        }
        bool _WriteValueUpdated;

        /// <summary>
        /// Type must be set before ResetValues, since both the initial value and the write
        /// conversion depend on it.
        /// </summary>
        public Tag(Tags tag)
        {
            Id = tag;
            Name = GetTagName(tag);
            Type = GetTagType(tag);
            IsMomentaryCmd = GetMomentaryCmdBool(tag);
            ResetValues();
        }

        /// <summary>
        /// The WriteValue assignment goes through the converting setter, which sets
        /// WriteValueUpdated true, so clearing the flag has to come last. For Boolean the initial
        /// false becomes "False" and parses back to false. For an Undefined tag the initial value
        /// is int 0, the conversion fails, and WriteValue keeps its old value, which is null for a
        /// new tag.
        /// </summary>
        public void ResetValues()
        {
            ReadValue = GetInitialValue(Type);
            WriteValue = ReadValue;
            WriteValueUpdated = false;
        }

        /// <summary>
        /// Conversion works on value.ToString(), so any object whose text parses is accepted, and a
        /// null value throws NullReferenceException there. The numeric TryParse overloads used
        /// follow the current culture. Out-of-range text is refused, not clamped: "40000" fails for
        /// Int16 and "-1" fails for UInt64.
        /// </summary>
        private bool CheckAndConvertWriteValue(Object value, out Object outputValue)
        {
            string writeValue = value.ToString();
            // An out parameter must be assigned before any return; the only caller shown ignores
            // it when false comes back.
            outputValue = value;

            switch (Type)
            {
                case TagTypes.Boolean:
                    bool tempBool;

                    // bool.TryParse takes the words true and false in any letter case, so "1" or
                    // "yes" is refused.
                    if (bool.TryParse(writeValue, out tempBool))
                    {
                        outputValue = tempBool;
                        return true;                        
                    }
                    break;
                case TagTypes.Int16:
                    short tempShort;

                    if (short.TryParse(writeValue, out tempShort))
                    {
                        outputValue = tempShort;
                        return true;
                    }
                    break;
                case TagTypes.UInt64:
                    ulong tempULong;

                    if (ulong.TryParse(writeValue, out tempULong))
                    {
                        outputValue = tempULong;
                        return true;
                    }
                    break;
                case TagTypes.Double:
                    double tempDouble;

                    // The default number style allows exponents, so "1e3" is stored as 1000.
                    if (double.TryParse(writeValue, out tempDouble))
                    {
                        outputValue = tempDouble;
                        return true;
                    }
                    break;
                // Every non-null value is accepted for a String tag, stored as its text.
                case TagTypes.String:
                    outputValue = writeValue;
                    return true;
            }

            // Reached for a failed parse and for Undefined or any other type without a case.
            return false;
        }

        /// <summary>
        /// A Tags member not listed here gets Undefined, and such a tag accepts no writes. A new
        /// tag therefore needs a case here and in GetTagName, and also in GetMomentaryCmdBool if it
        /// is momentary.
        /// </summary>
        private TagTypes GetTagType(Tags tag)
        {
            switch (tag)
            {
                case Tags.Abort:
                case Tags.AlarmReset:
                case Tags.HeartbeatCommand:
                case Tags.HeartbeatStatus:
                case Tags.JogForward:
                case Tags.JogReverse:
                case Tags.Move:
                case Tags.ReadSeqTable:
                case Tags.ReadSeqTableDone:
                case Tags.ReadSeqTableBusy:
                case Tags.ReadSeqTableError:
                case Tags.SequenceResume:
                case Tags.SeqAfterMove:
                case Tags.SeqBeforeMove:
                case Tags.SequenceCancelCmd:
                case Tags.SeqDuringMove:
                case Tags.SequencePauseCmd:
                case Tags.SequenceStartCmd:
                case Tags.SequenceAdvStepCmd:
                case Tags.ServoOnCmd:
                case Tags.SetZero:
                case Tags.IsSequenceRunning:
                case Tags.TestModeEnabled:
                case Tags.IsServoOn:
                case Tags.SeqIsPaused:
                case Tags.SetExtZero:
                case Tags.IsMainPowerOn:
                case Tags.NegHardwareOverTravel:
                case Tags.PosHardwareOverTravel:
                case Tags.IsHardWareBaseBlock:
                case Tags.IsMotorBrake:
                case Tags.ProgramHalt:
                case Tags.CpuRunning:
                case Tags.AxisHasBeenHomed:
                case Tags.IsConnectControl:
                case Tags.PosTrackCmd:
                case Tags.SrvOffCmd:
                case Tags.RSV0:
                case Tags.WriteBackStepNo1:
                case Tags.BusyStepNo1:
                case Tags.IsProgramHalted:
                    return TagTypes.Boolean;
                case Tags.SequenceActiveStep:
                case Tags.SequenceStartingStep:
                    // The two step-number tags are Int16, so values outside -32768 to 32767 are
                    // refused on write.
                    return TagTypes.Int16;
                case Tags.CommandedPos:
                case Tags.JogAcceleration:
                case Tags.JogDeceleration:
                case Tags.JogSpeed:
                case Tags.LatchedPos:
                case Tags.ActualPos:
                case Tags.CommandedPosition:
                    return TagTypes.Double;
                // These four are typed UInt64, so writes must be non-negative whole numbers.
                case Tags.Flags1_32:
                case Tags.Flags33_64:
                case Tags.Flags65_90:
                case Tags.SoftwareVersionNumber:
                    return TagTypes.UInt64;
                case Tags.HardwarePlatform:
                case Tags.FirmwarePlatform:
                case Tags.MACAddress1:
                case Tags.MACAddress2:
                    return TagTypes.String;
                default:
                    return TagTypes.Undefined;
            }
        }

        /// <summary>
        /// Every tag listed here is also typed Boolean by GetTagType.
        /// </summary>
        private bool GetMomentaryCmdBool(Tags tag)
        {
            switch (tag)
            {
                case Tags.Abort:
                case Tags.AlarmReset:
                case Tags.Move:
                case Tags.ReadSeqTable:
                case Tags.SequenceResume:
                case Tags.SequenceCancelCmd:
                case Tags.SequencePauseCmd:
                case Tags.SequenceStartCmd:
                case Tags.SequenceAdvStepCmd:
                case Tags.SetZero:
                case Tags.SetExtZero:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the fixed name string for the tag; CommandedPosition and CommandedPos are
        /// distinct members with different names. Any unlisted member gets an empty string.
        /// </summary>
        private string GetTagName(Tags tag)
        {
            switch (tag)
            {
                case Tags.Abort:
                    return "@GV.IW_Abort";
                case Tags.AlarmReset:
                    return "@GV.IW_AlarmReset";
                case Tags.CommandedPosition:
                    return "@GV.IW_CmdPosition";
                case Tags.CommandedPos:
                    return "@GV.IW_CommandedPos";
                case Tags.SequenceActiveStep:
                    return "@GV.IW_CurrentStep";
                case Tags.HeartbeatCommand:
                    return "@GV.IW_HeartbeatCmd";
                case Tags.HeartbeatStatus:
                    return "@GV.IW_HeartbeatSts";
                case Tags.JogAcceleration:
                    return "@GV.IW_JogAccel";
                case Tags.JogDeceleration:
                    return "@GV.IW_JogDecel";
                case Tags.JogForward:
                    return "@GV.IW_JogForward";
                case Tags.JogReverse:
                    return "@GV.IW_JogReverse";
                case Tags.JogSpeed:
                    return "@GV.IW_JogSpeed";
                case Tags.LatchedPos:
                    return "@GV.IW_LatchedPos";
                case Tags.Move:
                    return "@GV.IW_Move";
                case Tags.ReadSeqTable:
                    return "@GV.IW_ReadSeqTable";
                case Tags.ReadSeqTableDone:
                    return "@GV.IW_ReadSeqTableDone";
                case Tags.ReadSeqTableBusy:
                    return "@GV.IW_ReadSeqTableBusy";
                case Tags.ReadSeqTableError:
                    return "@GV.IW_ReadSeqTableError";
                case Tags.SequenceResume:
                    return "@GV.IW_Resume";
                case Tags.SeqAfterMove:
                    return "@GV.IW_SeqAfterMove";
                case Tags.SeqBeforeMove:
                    return "@GV.IW_SeqBeforeMove";
                case Tags.SequenceCancelCmd:
                    return "@GV.IW_SeqCancel";
                case Tags.SeqDuringMove:
                    return "@GV.IW_SeqDuringMove";
                case Tags.SequencePauseCmd:
                    return "@GV.IW_SeqPause";
                case Tags.SequenceStartCmd:
                    return "@GV.IW_SeqStart";
                case Tags.SequenceAdvStepCmd:
                    return "@GV.IW_SeqStepAdvance";
                case Tags.SequenceStartingStep:
                    return "@GV.IW_SeqStepNumber";
                case Tags.ServoOnCmd:
                    return "@GV.IW_ServoOn";
                case Tags.SetZero:
                    return "@GV.IW_SetZero";
                case Tags.IsSequenceRunning:
                    return "@GV.IW_StepRunning";
                case Tags.TestModeEnabled:
                    return "@GV.IW_TestMode";
                case Tags.Flags1_32:
                    return "@GV.IW_Flags1";
                case Tags.Flags33_64:
                    return "@GV.IW_Flags2";
                case Tags.Flags65_90:
                    return "@GV.IW_Flags3";
                case Tags.HardwarePlatform:
                    return "@GV.IW_HardwarePlatform";
                case Tags.FirmwarePlatform:
                    return "@GV.IW_FirmwarePlatform";
                case Tags.MACAddress1:
                    return "@GV.IW_MACAddress1";
                case Tags.MACAddress2:
                    return "@GV.IW_MACAddress2";
                case Tags.SoftwareVersionNumber:
                    return "@GV.IW_SoftwareVersion";
                case Tags.IsServoOn:
                    return "@GV.IW_SVon";
                case Tags.SeqIsPaused:
                    return "@GV.IW_SeqIsPaused";
                case Tags.SetExtZero:
                    return "@GV.IW_SetExtZero";
                case Tags.IsMainPowerOn:
                    return "@GV.IW_MainPower";
                case Tags.NegHardwareOverTravel:
                    return "@GV.IW_NOT";
                case Tags.PosHardwareOverTravel:
                    return "@GV.IW_POT";
                case Tags.IsHardWareBaseBlock:
                    return "@GV.IW_HBB";
                case Tags.IsMotorBrake:
                    return "@GV.IW_BK";
                case Tags.ActualPos:
                    return "@GV.IW_ActualPos";
                case Tags.ProgramHalt:
                    return "@GV.IW_ProgramHalt";
                case Tags.CpuRunning:
                    return "@GV.IW_CpuRunning";
                case Tags.AxisHasBeenHomed:
                    return "@GV.IW_AxisHasBeenHomed";
                case Tags.IsConnectControl:
                    return "@GV.IW_IsConnectControl";
                case Tags.PosTrackCmd:
                    return "@GV.IW_PosTrackCmd";
                case Tags.SrvOffCmd:
                    return "@GV.IW_SrvOffCmd";
                case Tags.RSV0:
                    return "@GV.IW_RSV0";
                case Tags.WriteBackStepNo1:
                    return "@GV.IW_WriteBackStepNo1";
                case Tags.BusyStepNo1:
                    return "@GV.IW_BusyStepNo1";
                case Tags.IsProgramHalted:
                    return "@GV.IW_IsProgramHalted";
                default:
                    return "";
            }

        }

        /// <summary>
        /// Boxes a zero of the exact type that CheckAndConvertWriteValue produces, so ReadValue and
        /// WriteValue start out as the same type. For example, Int16 0 prints as "0" and parses
        /// back as a short. Undefined falls to the default and yields a boxed int 0.
        /// </summary>
        private Object GetInitialValue(TagTypes type)
        {
            switch (type)
	        {
                case TagTypes.Boolean:
                    return false;
                case TagTypes.Int16:
                    return (Int16)0;
                case TagTypes.UInt64:
                    return (UInt64)0;
                case TagTypes.Double:
                    return (Double)0;
                case TagTypes.String:
                    return string.Empty;
                default:
                    return 0;
	        }
        }
    }
}
