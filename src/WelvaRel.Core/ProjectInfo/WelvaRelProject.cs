/*
 * Keeps the currently open project and a most-recently-used list of at most eight project files,
 * stored as a string collection in user settings. The constructor loads the list from settings.
 * SetActiveProject and ModifyActiveProject push paths to the front through UpdateRecentProjects,
 * which renumbers, trims and reorders the entries and writes them back to settings.
 * ModifyActiveProject also rewrites the active project's drive and axis settings to match a given
 * hardware configuration. Setters go through SetProperty, so bound views receive change
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GaltaLix.Events;
using GaltaLix.Threading;
using WelvaRel.ProjectInfo;
using AxisInfo = WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Core.ProjectInfo
{
    public class Project : NotifyPropertyChanged, IProject
    {
        #region public fields
        private bool _RebootRequired;
        public bool RebootRequired
        {
            get { return _RebootRequired; }
            set { base.SetProperty<bool>(ref _RebootRequired, value); }
        }

        private IProjectData _ActiveProject;
        public IProjectData ActiveProject
        {
            get { return _ActiveProject; }
            private set { base.SetProperty<IProjectData>(ref _ActiveProject, value); }
        }

        private ThreadSafeObservableCollection<IRecentProjectInfo> _RecentProjects;
        public ThreadSafeObservableCollection<IRecentProjectInfo> RecentProjects
        {
            get { return _RecentProjects; }
            private set { base.SetProperty(ref _RecentProjects, value); }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Entries take positions 1 to 8 in the order stored in settings, so the first stored path
        /// becomes position 1. Any path past the eighth is skipped but stays in settings.
        /// </summary>
        public Project()
        {
            RecentProjects = new ThreadSafeObservableCollection<IRecentProjectInfo>();

            var position = 1;
            foreach (var recentProject in Properties.Settings.Default.RecentProjects)
            {
                if (position <= 8)
                {
                    RecentProjects.ThreadSafeAdd(new RecentProjectInfo(position, recentProject));
                    position++;
                }
            }
        }
        #endregion

        /// <summary>
        /// Both paths go through UpdateRecentProjects with the old one first, so the new project
        /// ends at position 1 and the one it replaces at position 2. The project argument must not
        /// be null, because its ProjectFile is read.
        /// </summary>
        public void SetActiveProject(IProjectData project)
        {
            if (ActiveProject != null && !string.IsNullOrEmpty(ActiveProject.ProjectFile))
            {
                UpdateRecentProjects(ActiveProject.ProjectFile);
            }

            // A project with no file path yet (a new one) adds no entry.
            if (!string.IsNullOrEmpty(project.ProjectFile))
            {
                UpdateRecentProjects(project.ProjectFile);
            }

            ActiveProject = project;
        }

        /// <summary>
        /// Voltage 100 and 200 map to Low_Voltage and 400 to Volt400; any other value leaves the
        /// voltage type as it was.
        /// </summary>
        public void ModifyActiveProject(HardwareConfiguration config)
        {
            // The voltage type is written to both the drive and the axis configuration flag. The
            // Communication and Motion branches below repeat the mapping for the drive only.
            if (config.Voltage == 100)
            {
                ActiveProject.Drive.VoltageType = VoltageTypes.Low_Voltage;
                ActiveProject.AxisData.ConfigFlag.VoltageType = VoltageTypes.Low_Voltage;
            }
            else if (config.Voltage == 200)
            {
                ActiveProject.Drive.VoltageType = VoltageTypes.Low_Voltage;
                ActiveProject.AxisData.ConfigFlag.VoltageType = VoltageTypes.Low_Voltage;
            }
            else if (config.Voltage == 400)
            {
                ActiveProject.Drive.VoltageType = VoltageTypes.Volt400;
                ActiveProject.AxisData.ConfigFlag.VoltageType = VoltageTypes.Volt400;
            }

            // A controller change also moves the active project's file to the top of the recent
            // list and saves settings. The EP controller turns the external encoder off, and every
            // other controller turns it on.
            if (!config.ControllerMatch)
            {
                ActiveProject.AxisData.ConfigFlag.ControllerType = config.Controller;
                UpdateRecentProjects(ActiveProject.ProjectFile);
                if (ActiveProject.AxisData.ConfigFlag.ControllerType == ControllerTypes.EP)
                    ActiveProject.AxisData.ExternalEncoder.EnableExternalEncoder = false;
                else
                    ActiveProject.AxisData.ExternalEncoder.EnableExternalEncoder = true;
            }
            if (!config.CommunicationMatch)
            {
                ActiveProject.AxisData.ConfigFlag.CommunicationType = config.Communication;
                if (config.Voltage == 100)
                {
                    ActiveProject.Drive.VoltageType = VoltageTypes.Low_Voltage;
                }
                else if (config.Voltage == 200)
                {
                    ActiveProject.Drive.VoltageType = VoltageTypes.Low_Voltage;
                }
                else if (config.Voltage == 400)
                {
                    ActiveProject.Drive.VoltageType = VoltageTypes.Volt400;
                }
            }
            if (!config.MotionMatch)
            {
                ActiveProject.AxisData.ConfigFlag.MotionType = config.Motion;
                if (config.Voltage == 100)
                {
                    ActiveProject.Drive.VoltageType = VoltageTypes.Low_Voltage;
                }
                else if (config.Voltage == 200)
                {
                    ActiveProject.Drive.VoltageType = VoltageTypes.Low_Voltage;
                }
                else if (config.Voltage == 400)
                {
                    ActiveProject.Drive.VoltageType = VoltageTypes.Volt400;
                }
                // A rotary load resets the units to degrees with 1:1 feed, transmission and
                // machine cycle, disables the brake and sets eight-bit serial resolution. The
                // other branch leaves LoadType unchanged.
                if (config.Motion == AxisInfo.LoadTypes.Rotary) // servo
                {
                    ActiveProject.AxisData.Units.LoadType = AxisInfo.LoadTypes.Rotary;
                    ActiveProject.AxisData.Units.DistanceUnit = AxisInfo.DistanceUnits.DEGREE;
                    ActiveProject.AxisData.Units.LoadSettings.FeedConstant = 1;
                    ActiveProject.AxisData.Units.TransmissionSettings.InputRevs = 1;
                    ActiveProject.AxisData.Units.TransmissionSettings.OutputRevs = 1;
                    ActiveProject.AxisData.Units.LoadSettings.MachineCycle = 1;
                    ActiveProject.AxisData.Options.EncoderSettings.MotorBrakeEnabled = false;
                    ActiveProject.AxisData.Options.EncoderSettings.SerialResolution = AxisInfo.SerialResolutionTypes.EIGHTBIT;  
                }
                else  // stepper
                {
                    ActiveProject.AxisData.Units.DistanceUnit = AxisInfo.DistanceUnits.FractionalTurns;
                    ActiveProject.AxisData.Units.LoadSettings.FeedConstant = 1;
                    ActiveProject.AxisData.Options.EncoderSettings.MotorBrakeEnabled = true;
                }
            }
        }

        /// <summary>
        /// Example with A at 1, B at 2 and C at 3, when B is opened: shifting gives A 2, B 3, C 4,
        /// and B is then set to 1, leaving a gap. There is no trim with three entries. The
        /// remove-and-add loop orders the collection B, A, C, and the descending renumber closes
        /// the gap to B 1, A 2, C 3.
        /// </summary>
        private void UpdateRecentProjects(string projectFileName)
        {
            var position = 2;
            foreach (var recentProject in RecentProjects.OrderBy(rp => rp.Position))
            {
                recentProject.Position = position;
                position++;
            }

            if (RecentProjects.Any(p => p.FilePath == projectFileName))
            {
                RecentProjects.FirstOrDefault(p => p.FilePath == projectFileName).Position = 1;
            }
            else
            {
                RecentProjects.ThreadSafeAdd(new RecentProjectInfo(1, projectFileName));
            }

            // Only a new path can push the count past eight. After the shift, eight existing
            // entries sit at 2 to 9, so the one at 9 is dropped.
            if (RecentProjects.Count > 8)
            {
                RecentProjects.ThreadSafeRemove(RecentProjects.FirstOrDefault(rp => rp.Position > 8));
            }

            // Removing and re-adding each entry in ascending position order leaves the
            // collection's own enumeration order matching Position.
            foreach (var project in RecentProjects.OrderBy(rp => rp.Position))
            {
                RecentProjects.ThreadSafeRemove(project);
                RecentProjects.ThreadSafeAdd(project);
            }

            position = RecentProjects.Count;
            foreach (var recentProject in RecentProjects.OrderByDescending(rp => rp.Position))
            {
                recentProject.Position = position;
                position--;
            }

            //Settings for recent projects.
            foreach (var recentProject in RecentProjects.OrderByDescending(rp => rp.Position))
            {
                // Walking from the highest position down and inserting each path at index 0 leaves
                // position 1 first in settings, which is the order the constructor reads. A listed
                // path is removed before it is inserted, so it appears once, but a path trimmed
                // from the list stays in settings.
                if (Properties.Settings.Default.RecentProjects.Contains(recentProject.FilePath))
                    Properties.Settings.Default.RecentProjects.Remove(recentProject.FilePath);

                Properties.Settings.Default.RecentProjects.Insert(0, recentProject.FilePath);
            }
            Properties.Settings.Default.Save();
        }
        
    }

    /// <summary>
    /// One entry of the recent list: a 1-based Position, where 1 is the most recent, and the
    /// project file path. Both raise change notifications when set.
    /// </summary>
    public class RecentProjectInfo : NotifyPropertyChanged, IRecentProjectInfo
    {
        private int _Position;
        public int Position
        {
            get { return _Position; }
            set { SetProperty(ref _Position, value); }
        }

        private string _FilePath;
        public string FilePath
        {
            get { return _FilePath; }
            set { SetProperty(ref _FilePath, value); }
        }

        public RecentProjectInfo(int position, string filePath)
        {
            Position = position;
            FilePath = filePath;
        }
    }
}
