using System.Collections.Generic;
using System.Linq;
using GaltaLix.Events;
using WelvaRel.ProjectInfo;
using GaltaLix.Threading;

namespace WelvaRel.Modules.IndexerCommunication.Engine
{
    /// <summary>
    /// Used to contain a collection of <see cref="IStepData"/> objects. <see cref="ProjectInfo.StepData"/> objects are encoded for communcation to the Indexer 
    /// for execution.
    /// </summary>
    public class IndexerSequence : NotifyPropertyChanged, ISequenceData
    {
        #region Private Members

        private ThreadSafeObservableCollection<IStepData> _Steps;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="ThreadSafeObservableCollection{IStepData}"/> that represents each <see cref="ProjectInfo.StepData"/> step.
        /// </summary>
        public ThreadSafeObservableCollection<IStepData> Steps
        {
            get { return _Steps; }
            set { SetProperty(ref _Steps, value, nameof(Steps)); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexerSequence" /> class.
        /// </summary>
        public IndexerSequence()
        {
            // Starts empty; steps added later are stored as given, without the wrapping the other
            // constructor applies.
            Steps = new ThreadSafeObservableCollection<IStepData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexerSequence" /> class.
        /// </summary>
        /// <param name="steps">The steps for which this instance will be created from.</param>
        public IndexerSequence(IEnumerable<IStepData> steps)
        {
            // The field is set directly, so no Steps change is raised while constructing.
            _Steps = new ThreadSafeObservableCollection<IStepData>();
            // An empty input gives an empty sequence; a null input throws when enumerated.
            foreach (var step in steps)
            {
                // Each step is stored wrapped, so items in Steps are not the caller's objects.
                _Steps.Add(new SequenceInfo.IndexerStepData(step));
            }
        }
        #endregion
    }
}
