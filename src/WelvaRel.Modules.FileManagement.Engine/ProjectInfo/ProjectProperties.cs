/*
 * Holds descriptive project text (customer, version, notes, engineer and a project name), each
 * starting as an empty string so none is null on a new instance.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo
{
    using System;

    [Serializable]
    public class ProjectProperties : NotifyPropertyChanged, IProjectProperties
    {
        #region Properties
        private string _Customer;
        public string Customer
        {
            get { return _Customer; }
            set
            {
                SetProperty(ref _Customer, value);
            }
        }

        /// <summary>
        /// Free text, separate from ProjectData.FileVersion, which tracks the file format.
        /// </summary>
        private string _Version;
        public string Version
        {
            get { return _Version; }
            set
            {
                SetProperty(ref _Version, value);
            }
        }

        private string _Notes;
        public string Notes
        {
            get { return _Notes; }
            set
            {
                SetProperty(ref _Notes, value);
            }
        }

        private string _Engineer;
        public string Engineer
        {
            get { return _Engineer; }
            set
            {
                SetProperty(ref _Engineer, value);
            }
        }

        /// <summary>
        /// Stored independently of ProjectData.ProjectName, which is derived from the file path;
        /// changing one does not change the other.
        /// </summary>
        private string _ProjectName;
        public string ProjectName
        {
            get { return _ProjectName; }
            set
            {
                SetProperty(ref _ProjectName, value);
            }
        }
        #endregion

        public ProjectProperties()
        {
            Customer = string.Empty;
            Version = string.Empty;
            Notes = string.Empty;
            Engineer = string.Empty;
            ProjectName = string.Empty;
        }
    }
}
