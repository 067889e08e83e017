using System;

namespace WelvaRel.FileManagement
{
    /// <summary>
    /// A project file whose FileVersion this program cannot read.
    /// </summary>
    public class InvalidFileVersionException : Exception
    {
        public int Version { get; private set; }

        public InvalidFileVersionException(int version)
            : base(string.Format("Project file version {0} is not supported", version))
        {
            Version = version;
        }
    }
}
