/*
 * Holds the latest status readings for one axis (positions, position error, torque, velocity,
 * their commanded values, and whether it is enabled) as properties exposed through
 * IAxisStatusData. Every setter routes its write through the inherited SetProperty with a
 * reference to its backing field, so any change notification comes from one shared path. Callers
 * can update all readings except the axis type, which only the constructor sets.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WelvaRel.IndexerCommunication;
using GaltaLix.Events;

namespace WelvaRel.Modules.IndexerCommunication.Engine
{
	/// <summary>
	/// The StyleCop ordering rule is suppressed because each private backing field is placed
	/// directly after the property that uses it.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Rules Disagree")]
	internal class AxisStatusData : NotifyPropertyChanged, IAxisStatusData
	{
		public AxisTypes Type
		{
			get { return _Type; }
			// The private setter means the axis type cannot change after construction.
			private set { SetProperty(ref _Type, value); }
		}
		private AxisTypes _Type;

		public double CommandedPosition
		{
			get { return _CommandedPosition; }
			set { SetProperty(ref _CommandedPosition, value); }
		}
		private double _CommandedPosition;

		public double CapturedPosition
		{
			get { return _CapturedPosition; }
			set { SetProperty(ref _CapturedPosition, value); }
		}
		private double _CapturedPosition;

		public double Position
		{
			get { return _Position; }
			set { SetProperty(ref _Position, value); }
		}
		private double _Position;

		public double PositionError
		{
			get { return _PositionError; }
			set { SetProperty(ref _PositionError, value); }
		}
		private double _PositionError;

		public double Torque
		{
			get { return _Torque; }
			set { SetProperty(ref _Torque, value); }
		}
		private double _Torque;

		public double CommandedTorque
		{
			get { return _CommandedTorque; }
			set { SetProperty(ref _CommandedTorque, value); }
		}
		private double _CommandedTorque;

		public double CommandedVelocity
		{
			get { return _CommandedVelocity; }
			set { SetProperty(ref _CommandedVelocity, value); }
		}
		private double _CommandedVelocity;

		public double Velocity
		{
			get { return _Velocity; }
			set { SetProperty(ref _Velocity, value); }
		}
		private double _Velocity;

		public bool IsEnabled
		{
			get { return _IsEnabled; }
			set { SetProperty(ref _IsEnabled, value); }
		}
		private bool _IsEnabled;

		/// <summary>
		/// Only the axis type is set here; every numeric reading starts at 0 and IsEnabled at false
		/// until a caller writes them.
		/// </summary>
		public AxisStatusData(AxisTypes axisType)
		{
			Type = axisType;
		}
	}
}
