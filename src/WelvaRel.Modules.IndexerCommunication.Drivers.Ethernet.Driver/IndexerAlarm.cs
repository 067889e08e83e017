/*
 * Holds one indexer alarm as strings. Code, source and timestamp are fixed at construction, and a
 * description is filled only by SetDescription, which matches the code against a reference list
 * such as the one GetIndexerAlarmReference builds. All setters are private, so apart from
 * SetDescription an instance does not change after it is made.
 */
using GaltaLix.Events;
using GaltaLix.Threading;
using WelvaRel.IndexerCommunication;
using System;
using System.Linq;

namespace WelvaRel.Modules.IndexerCommunication.Drivers.Ethernet.Driver
{
    internal class IndexerAlarm : NotifyPropertyChanged, IIndexerAlarm
    {
        #region | Fields |

        private string _AlarmCode;
        private string _AlarmSource;
        private string _Timestamp;
        private string _Description;

        #endregion

        #region | Properties |

        public string AlarmCode
        {
            get { return _AlarmCode; }
            private set { SetProperty(ref _AlarmCode, value); }
        }

        public string AlarmSource
        {
            get { return _AlarmSource; }
            private set { SetProperty(ref _AlarmSource, value); }
        }

        public string Timestamp
        {
            get { return _Timestamp; }
            private set { SetProperty(ref _Timestamp, value); }
        }

        /// <summary>
        /// Null until SetDescription finds a matching reference.
        /// </summary>
        public string Description
        {
            get { return _Description; }
            private set { SetProperty(ref _Description, value); }
        }

        #endregion

        #region | Constructor |

        public IndexerAlarm(string AlarmCode, string AlarmSource, string Timestamp)
        {
            Initialize(AlarmCode, AlarmSource, Timestamp);
        }

        /// <summary>
        /// Stamps the alarm with the local time at construction, in the current culture's default
        /// DateTime format.
        /// </summary>
        public IndexerAlarm(string AlarmCode, string AlarmSource)
        {
            Initialize(AlarmCode, AlarmSource, DateTime.Now.ToString());
        }

        #endregion

        #region | Functions |
        /// <summary>
        /// Compares codes without regard to case by uppercasing both sides, so "00001a2b" matches a
        /// reference coded "00001A2B", and with duplicates the first match wins. It returns false,
        /// leaving Description as it was, when the code or the list is null or nothing matches. A
        /// reference whose Code is null throws NullReferenceException here.
        /// </summary>
        public bool SetDescription(ThreadSafeObservableCollection<IIndexerAlarmReference> tsAlarmReference)
        {
            if (AlarmCode != null && tsAlarmReference != null)
            {
                var foundAlarm = tsAlarmReference.FirstOrDefault(a => a.Code.ToUpper() == AlarmCode.ToUpper());
                if (foundAlarm != null)
                {
                    Description = foundAlarm.Description;
                    return true;
                }
            }
            return false;
        }

        private void Initialize(string AlarmCode, string AlarmSource, string Timestamp)
        {
            this.AlarmCode = AlarmCode;
            this.AlarmSource = AlarmSource;
            this.Timestamp = Timestamp;
        }
        #endregion
    }
}
