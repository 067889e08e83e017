using WelvaRel.IndexerCommunication;
using System;
using System.Collections.Generic;
using WelvaRel.Modules.IndexerCommunication.Engine;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.StepInfo;
using GaltaLix.Logging;
using System.Windows;
using GaltaLix.Events;

namespace WelvaRel.Modules.IndexerCommunication.Drivers.Simulator.Driver
{
    public class Driver : NotifyPropertyChanged , IDriver
    {
        /// <summary>
        /// A single Random instance is shared by every read, so values keep varying from call to
        /// call.
        /// </summary>
        private readonly Random rand;

        public Driver()
        {
            rand = new Random();
        }

        #region Interface implementation

        /// <see cref="IDriver.CheckConnection"/>
        public bool CheckConnection()
        {
            return true;
        }
        /// <see cref="IDriver.Connect"/>
        public bool Connect(string ipAddres)
        {

            return true;
        }
        /// <see cref="IDriver.Disconnect"/>
        public void Disconnect()
        {
        }
        /// <see cref="IDriver.Reboot"/>
        public void Reboot()
        {
        }
        /// <see cref="IDriver.Ping"/>
        public bool Ping(string ipAddress, int timeout)
        {
            return true;
        }
        /// <see cref="IDriver.CheckProductType"/>
        public HardwareConfiguration CheckProductType(string ipAddress)
        {
            // Every address gets the same configuration, so product-type checks always pass.
            return new HardwareConfiguration(true);
        }
        /// <see cref="IDriver.SendFile"/>
        public bool SendFile(string ipAddress, FileTypes type, string localPath, string targetDirectory)
        {
            return true;
        }
        /// <see cref="IDriver.ReadFile"/>
        public bool ReadFile(string ipAddress, FileTypes type, string fileName, string indexerDirectory, out string fileText)
        {
            // The read reports success but always yields empty text, whatever file is asked for.
            fileText = string.Empty;
            return true;
        }
        /// <see cref="IDriver.InstallArchive"/>
        public bool InstallArchive(string archivePath, ArchiveInstallationTypes installationType)
        {
            return true;
        }
        /// <see cref="IDriver.SetIpSettings"/>
        public bool SetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPort, string ipAddress)
        {
            return true;
        }
        /// <see cref="IDriver.GetIpSettings"/>
        public string GetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPorts)
        {
            // Only these three setting types get fixed values. The port argument does not change
            // the result.
            if (ipType == IpSettingTypes.DefaultGateway) return "192.168.0.1";
            if (ipType == IpSettingTypes.IpAddress) return "192.168.1.1";
            if (ipType == IpSettingTypes.SubnetMask) return "255.255.255.0";
            // Any other setting type gets an empty string rather than null.
            return "";
        }
        /// <see cref="IDriver.GetIndexerVersion"/>
        public string GetIndexerVersion()
        {
            return "1.2.3";
        }
        /// <see cref="IDriver.ResetActiveIndexerAlarms"/>
        public bool ResetActiveIndexerAlarms()
        {
            return true;
        }
        /// <see cref="IDriver.ResetIndexerAlarmHistory"/>
        public bool ResetIndexerAlarmHistory(string ipAddress)
        {
            return true;
        }
        /// <see cref="IDriver.GetActiveIndexerAlarms"/>
        public IIndexerAlarm[] GetActiveIndexerAlarms()
        {
            // Alarm queries return empty arrays, never null, so callers can loop over them without
            // checks.
            return new IIndexerAlarm[]{};
        }
        /// <see cref="IDriver.GetIndexerAlarmHistory"/>
        public IIndexerAlarm[] GetIndexerAlarmHistory()
        {
            return new IIndexerAlarm[]{};
        }
        /// <see cref="IDriver.GetIndexerAlarmReference"/>
        public List<IIndexerAlarmReference> GetIndexerAlarmReference(string connectionUri)
        {
            return new List<IIndexerAlarmReference>();
        }
        /// <see cref="IDriver.ReadTag"/>
        public bool ReadTag(ITag tag)
        {
            // Any tag type not listed here is reported as a failed read and its ReadValue is left
            // unchanged.
            switch (tag.Type)
            {
                case TagTypes.Boolean:
                    // Next(0,2) returns 0 or 1, so true and false each come up about half the
                    // time.
                    tag.ReadValue = rand.Next(0,2)==0;
                    return true;
                case TagTypes.Int16:
                    // Boxed as Int16, as the Ethernet driver reads it; only values from 0 to
                    // short.MaxValue - 1 appear.
                    tag.ReadValue = (Int16)rand.Next(Int16.MaxValue);
                    return true;
                case TagTypes.UInt64:
                    // Boxed as UInt64, as the Ethernet driver reads it; only the non-negative int
                    // range appears.
                    tag.ReadValue = (UInt64)rand.Next();
                    return true;
                case TagTypes.Double:
                    // NextDouble gives values from 0.0 up to but not including 1.0, which lets
                    // code be tested without real-scale readings.
                    tag.ReadValue = rand.NextDouble();
                    return true;
                default:
                    return false;
            }
        }
        /// <see cref="IDriver.WriteTag"/>
        public bool WriteTag(ITag tag)
        {
            return true;
        }

        /// <see cref="IDriver.ReadFlag"/>
        public bool ReadFlag(IFlag flag, ICollection<ITag> tagList)
        {
            // The flag state is drawn fresh on each call, so two reads in a row can disagree. The
            // tag list is ignored.
            if(rand.Next(0,2)==0)
                flag.State = FlagStates.High;
            else
                flag.State = FlagStates.Off;
            return true;
        }
        /// <see cref="IDriver.GetAxisData(IAxisStatusData)"/>
        public bool GetAxisData(IAxisStatusData axisStatusData)
        {
            return true;
        }
        /// <see cref="IDriver.CreateCurrentParam"/>
        public bool CreateCurrentParam()
        {
            return true;
        }
        /// <see cref="IDriver.WriteCurrentParam"/>
        public bool WriteCurrentParam()
        {
            return true;
        }

        #endregion
    }
}
