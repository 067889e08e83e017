/*
 * Holds the motion of one step and keeps an estimated move time up to date. Setting Acceleration,
 * Deceleration, Speed or Position reruns CalculateMoveTime, which fills MoveTime from a
 * trapezoidal or triangular speed profile. The move type, direction and registration values are
 * stored but take no part in that time.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo.StepInfo;
using System;

namespace WelvaRel.Modules.IndexerCommunication.Engine.SequenceInfo.StepInfo
{
    public class IndexerMove : NotifyPropertyChanged, IMove
    {
        /// <summary>
        /// Any of the four motion inputs with a magnitude below this counts as zero and blocks the
        /// time calculation.
        /// </summary>
        const double TOLERANCE = 0.01d;

        public MoveTypes MoveType
        {
            get { return _MoveType; }
            set { SetProperty(ref _MoveType, value); }
        }
        MoveTypes _MoveType;

        public double Acceleration
        {
            get { return _Acceleration; }
            set 
            {
                SetProperty(ref _Acceleration, value);
                CalculateMoveTime();
            }
        }
        double _Acceleration;

        public double Deceleration
        {
            get { return _Deceleration; }
            set 
            {
                SetProperty(ref _Deceleration, value);
                CalculateMoveTime();
            }
        }
        double _Deceleration;

        public double Speed
        {
            get { return _Speed; }
            set 
            {
                SetProperty(ref _Speed, value);
                CalculateMoveTime();
            }
        }
        double _Speed;

        public double Position
        {
            get { return _Position; }
            set 
            {
                SetProperty(ref _Position, value);
                CalculateMoveTime();
            }
        }
        double _Position;

        /// <summary>
        /// Only changed by CalculateMoveTime; it keeps its last value while any input is near zero,
        /// so it stays TimeSpan.Zero after the default constructor.
        /// </summary>
        public TimeSpan MoveTime
        {
            get { return _MoveTime; }
            private set { SetProperty(ref _MoveTime, value); }
        }
        TimeSpan _MoveTime;

        public MoveDirections MoveDirection
        {
            get { return _MoveDirection; }
            set { SetProperty(ref _MoveDirection, value); }
        }
        MoveDirections _MoveDirection;

        public double RegistrationSpeed
        {
            get { return _RegistrationSpeed; }
            set { SetProperty(ref _RegistrationSpeed, value); }
        }
        double _RegistrationSpeed;

        public double RegistrationPosition
        {
            get { return _RegistrationPosition; }
            set { SetProperty(ref _RegistrationPosition, value); }
        }
        double _RegistrationPosition;

        /// <summary>
        /// With a as Acceleration and d as Deceleration, maxSpeed is the peak reached by
        /// accelerating then decelerating over pos with no cruise. If that peak exceeds Speed the
        /// profile is a trapezoid and the time is Speed/(2a) + Speed/(2d) + pos/Speed, which the
        /// longer expression reduces to; otherwise it is a triangle. Example a = d = 10, pos = 10:
        /// maxSpeed is 10, so Speed 5 gives 0.25 + 0.25 + 2 = 2.5 s, while Speed 20 gives
        /// sqrt(2*10*2/10) = 2 s.
        /// </summary>
        private void CalculateMoveTime()
        {
            if (Math.Abs(Speed) >= TOLERANCE && Math.Abs(Acceleration) >= TOLERANCE && Math.Abs(Deceleration) >= TOLERANCE &&  Math.Abs(Position) >= TOLERANCE)
            {
                // The sign of Position is dropped, so either direction gives the same time.
                double pos = Math.Abs(Position);

                double maxSpeed = Math.Sqrt(2 * Acceleration * pos / (1 + Acceleration / Deceleration));

                double result = 0;
                if (maxSpeed > Speed)
                {
                    result = Speed / Acceleration * (1 + Acceleration / Deceleration) + pos / Speed - (Speed / (2 * Acceleration) * (1 - Acceleration / Deceleration) + Speed / Deceleration);
                }
                else
                {
                    result = Math.Sqrt(2 * pos * (1 + Acceleration / Deceleration) / Acceleration);
                }

                MoveTime = TimeSpan.FromSeconds(result);
            }
        }

        public IndexerMove()
        {
            MoveType = MoveTypes.Normal;
            Acceleration = 0;
            Deceleration = 0;
            Speed = 0;
            Position = 0;
            MoveDirection = MoveDirections.ClockwisePosition;
            RegistrationSpeed = 0;
            RegistrationPosition = 0;
        }

        public IndexerMove(IMove move)
        {
            MoveType = move.MoveType;
            Acceleration = move.Acceleration;
            Deceleration = move.Deceleration;
            Speed = move.Speed;
            Position = move.Position;
            MoveDirection = move.MoveDirection;
            RegistrationPosition = move.RegistrationPosition;
            RegistrationSpeed = move.RegistrationSpeed;
        }
    }
}
