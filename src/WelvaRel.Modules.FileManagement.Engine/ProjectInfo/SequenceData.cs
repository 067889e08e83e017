/*
 * Keeps a project's ordered list of steps in a thread-safe collection and exposes it to
 * XmlSerializer as a StepData array.
 */
using System.Linq;
using System.Xml.Serialization;
using WelvaRel.ProjectInfo;
using GaltaLix.Events;
using GaltaLix.Threading;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo
{
    using System;

    [Serializable]
    public class SequenceData : NotifyPropertyChanged, ISequenceData
    {
        #region Properties

        private ThreadSafeObservableCollection<IStepData> _Steps;

        [XmlIgnore]
        public ThreadSafeObservableCollection<IStepData> Steps
        {
            get { return _Steps; }
            set { SetProperty(ref _Steps, value); }
        }

        [XmlArray("Steps")]
        [XmlArrayItem("Step")]
        public StepData[] SerializableSteps
        {
            // Steps that are not StepData instances are saved as null entries.
            get { return Steps.Select(step => step as StepData).ToArray(); }
            set
            {
                // Loading appends new steps to the existing collection; steps it already contains
                // are skipped and none are removed.
                foreach (var step in value.Where(step => !Steps.Contains(step)))
                {
                    Steps.ThreadSafeAdd(step);
                }
            }
        }
        #endregion

        public SequenceData()
        {
            Steps = new ThreadSafeObservableCollection<IStepData>();
        }
    }
}
