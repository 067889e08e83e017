/*
 * Defines one sequence step: a step number, four phase objects (pre-move, move, post-move and
 * branching) and free comments. Each phase sits behind an interface-typed property hidden from
 * XmlSerializer, paired with a concrete-typed twin used for saving and loading. The twin's getter
 * casts with as, so a phase of another class is dropped on save. Every constructor path gives the
 * step fresh phase objects, so none is null on a new step.
 */
using System.Xml.Serialization;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.StepInfo;
using GaltaLix.Events;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo
{
    using System;

    [Serializable]
    public class StepData : NotifyPropertyChanged, IStepData
    {
        private int _StepNumber;
        public int StepNumber
        {
            get { return _StepNumber; }
            set
            {
                SetProperty(ref _StepNumber, value);
            }
        }

        private IPreMove _PreMove;
        [XmlIgnore]
        public IPreMove PreMove
        {
            get { return _PreMove; }
            set
            {
                SetProperty(ref _PreMove, value);
            }
        }

        [XmlElement("PreMove")]
        public PreMove SerializablePreMove
        {
            get { return PreMove as PreMove; }
            set { PreMove = value; }
        }

        private IMove _Move;
        [XmlIgnore]
        public IMove Move
        {
            get { return _Move; }
            set
            {
                SetProperty(ref _Move, value);
            }
        }

        [XmlElement("Move")]
        public Move SerializableMove
        {
            get { return Move as Move; }
            set { Move = value; }
        }

        private IPostMove _PostMove;
        [XmlIgnore]
        public IPostMove PostMove
        {
            get { return _PostMove; }
            set
            {
                SetProperty(ref _PostMove, value);
            }
        }

        [XmlElement("PostMove")]
        public PostMove SerializablePostMove
        {
            get { return PostMove as PostMove; }
            set { PostMove = value; }
        }

        private IBranching _Branching;
        [XmlIgnore]
        public IBranching Branching
        {
            get { return _Branching; }
            set
            {
                SetProperty(ref _Branching, value);
            }
        }

        [XmlElement("Branching")]
        public Branching SerializableBranching
        {
            get { return Branching as Branching; }
            set { Branching = value; }
        }

        private string _Comments;
        public string Comments
        {
            get { return _Comments; }
            set
            {
                SetProperty(ref _Comments, value);
            }
        }
        
        /// <summary>
        /// Used by XmlSerializer on load; it starts the step at number 0, and the loaded StepNumber
        /// then replaces it.
        /// </summary>
        public StepData()
            : this(0)
        {
            
        }

        /// <summary>
        /// The number is not checked, so zero or negative values are kept; each call builds
        /// separate phase objects that are not shared with other steps.
        /// </summary>
        public StepData(int stepNumber)
        {
            StepNumber = stepNumber;
            PreMove = new PreMove();
            Move = new Move();
            PostMove = new PostMove();
            Branching = new Branching();
            Comments = string.Empty;
        }
    }
}
