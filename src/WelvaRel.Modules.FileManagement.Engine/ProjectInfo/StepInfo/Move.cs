/*
 * Holds a step's move parameters and keeps a derived MoveTime up to date. Setting acceleration,
 * deceleration, speed or position stores the value and then recomputes MoveTime from all four, so
 * the result follows the latest inputs. MoveTime is not written to XML; it is rebuilt as those
 * setters run. The remaining properties are stored without checks.
 */
using System;
using WelvaRel.ProjectInfo.StepInfo;
using GaltaLix.Events;
using System.Xml.Serialization;
using GaltaLix;


namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo
{
  [Serializable]
  public class Move : NotifyPropertyChanged, IMove
  {
    #region Private Fields

    /// <summary>
    /// Threshold below which an input's magnitude counts as zero for timing.
    /// </summary>
    const double TOLERANCE = 0.01;

    MoveTypes _MoveType;
    double _Acceleration;
    double _Deceleration;
    double _Speed;
    double _Position;
    TimeSpan _MoveTime;
    MoveDirections _MoveDirection;
    double _RegistrationSpeed;
    double _RegistrationPosition;

    #endregion

    #region Public Properties

    public MoveTypes MoveType
    {
      get { return _MoveType; }
      set{SetProperty<MoveTypes>(ref _MoveType, value);}
    }

    public double Acceleration
    {
      get { return _Acceleration; }
      set
      {
        SetProperty<double>(ref _Acceleration, value);
        CalculateMoveTime();
      }
    }

    public double Deceleration
    {
      get { return _Deceleration; }
      set
      {
        SetProperty<double>(ref _Deceleration, value);
        CalculateMoveTime();
      }
    }

    public double Speed
    {
      get { return _Speed; }
      set
      {
        SetProperty<double>(ref _Speed, value);
        CalculateMoveTime();
      }
    }

    public double Position
    {
      get { return _Position; }
      set
      {
        SetProperty<double>(ref _Position, value);
        CalculateMoveTime();
      }
    }

    [XmlIgnore]
    public TimeSpan MoveTime
    {
      get { return _MoveTime; }
      private set { SetProperty<TimeSpan>(ref _MoveTime, value); }
    }

    public MoveDirections MoveDirection
    {
      get { return _MoveDirection; }
      set{SetProperty<MoveDirections>(ref _MoveDirection, value);}
    }

    public double RegistrationSpeed
    {
      get { return _RegistrationSpeed; }
      set { SetProperty<double>(ref _RegistrationSpeed, value); }
    }

    public double RegistrationPosition
    {
      get { return _RegistrationPosition; }
      set { SetProperty<double>(ref _RegistrationPosition, value); }
    }

    #endregion

    #region Private Methods


    /// <summary>
    /// Times a move over the distance |Position| that accelerates, cruises at Speed if it can, and
    /// then decelerates. speedMax is the peak speed reached when acceleration runs straight into
    /// deceleration, from d = v²/2a + v²/2dec. Example with a = dec = 10 and d = 10: speedMax is
    /// 10. With Speed 5 the move cruises: accelTime is 0.5 s, each ramp covers 1.25 units, and
    /// runTime is 7.5 / 5 = 1.5 s, for a total of 2.5 s.
    /// </summary>
    void CalculateMoveTime()
    {
      // While any input is near zero, there is no move to time, so MoveTime is zero.
      if (Math.Abs(this.Speed) < TOLERANCE || Math.Abs(this.Acceleration) < TOLERANCE ||         
          Math.Abs(this.Deceleration) < TOLERANCE || Math.Abs(this.Position) < TOLERANCE)
      { this.MoveTime = TimeSpan.Zero; return; }
     
      // Taking the magnitude gives negative positions the same time as positive ones.
      double distance = Math.Abs(this.Position);

      double speedMax = Math.Sqrt(2 * this.Acceleration * distance / (1 + this.Acceleration / this.Deceleration));

      double moveTime = 0;
      if (speedMax > this.Speed)
      {
        //find accelTime, runTime,  decelTime and add thiem up
        double accelTime = this.Speed / this.Acceleration;
        double moveDist1 = .5 * (accelTime * this.Speed);
        double decelTime = this.Speed / this.Deceleration;
        double moveDist2 = .5 * (decelTime * this.Speed);

        double runTime = (distance - (moveDist1 + moveDist2)) / this.Speed;

        moveTime = accelTime + runTime + decelTime;
      }
      else
      {
        // Speed cannot be reached, so the move peaks at speedMax and runTime works out to about
        // zero. With Speed 20 in the example above, 1 s up plus 1 s down gives 2 s.
        double accelTime = speedMax / this.Acceleration;
        double moveDist1 = .5 * (accelTime * speedMax);

        double decelTime = speedMax / this.Deceleration;
        double moveDist2 = .5 * (decelTime * speedMax);

        double runTime = (distance - (moveDist1 + moveDist2)) / speedMax;

        moveTime = accelTime + runTime + decelTime;
      }

      this.MoveTime = TimeSpan.FromSeconds(moveTime);
    }

    #endregion


    #region Constructors

    public Move()
    {
      MoveType = MoveTypes.Normal;
      Acceleration = 0;
      Deceleration = 0;
      Speed = 0;
      Position = 0;
      this.MoveDirection = MoveDirections.CounterClockwisePosition;
      RegistrationSpeed = 0;
      RegistrationPosition = 0;
    }

    #endregion
  }
}
