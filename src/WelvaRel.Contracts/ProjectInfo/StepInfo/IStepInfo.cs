/*
 * Declares the parts of a sequence step. A flag has a number, description, state and enable
 * switch. The pre-move and post-move parts each hold a flag to wait on and a flag to set.
 * Branching holds one jump flag and a true and a false next step number.
 */
using System;

namespace WelvaRel.ProjectInfo.StepInfo
{
    public interface IProjectFlag
    {
        bool EnableFlag { get; set; }
        int Number { get; set; }
        string Description { get; set; }
        FlagStates State { get; set; }
    }

    public interface IPreMove
    {
        IProjectFlag WaitFlag { get; }
        IProjectFlag SetFlag { get; }
    }

    public interface IPostMove
    {
        IProjectFlag WaitFlag { get; }
        IProjectFlag SetFlag { get; }
        /// <summary>
        /// Only the post-move part has a time delay and its enable switch; the pre-move part has
        /// flags only.
        /// </summary>
        bool EnableTimeDelay { get; set; }
        int TimeDelay { get; set; }
    }

    public interface IBranching
    {
        IProjectFlag JumpBranchFlag { get; }
        int NextTrueStepNumber { get; set; }
        int NextFalseStepNumber { get; set; }
    }

    public interface IMove
    {
        MoveTypes MoveType { get; set; }
        double Acceleration { get; set; }
        double Deceleration { get; set; }
        double Speed { get; set; }
        double Position { get; set; }
        /// <summary>
        /// Has a getter only, unlike the other move values, so it cannot be assigned through this
        /// interface.
        /// </summary>
        TimeSpan MoveTime { get; }
        MoveDirections MoveDirection { get; set; }
        double RegistrationSpeed { get; set; }
        double RegistrationPosition { get; set; }
    }
}
