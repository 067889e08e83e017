using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.IO;

using GaltaLix.Events;
using GaltaLix.Logging;
using WelvaRel.FileManagement;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;
using WelvaRel.ProjectInfo;
using WelvaRel.Info.FileManagement;
using WelvaRel.ProjectInfo.StepInfo;
using AxisInfo = WelvaRel.ProjectInfo.AxisInfo;

using System.Xml.Serialization;
using System.Globalization;

namespace WelvaRel.Modules.FileManagement.Engine
{
    /// <summary>
    /// This class represents the File Management service
    /// </summary>
    public class Engine : NotifyPropertyChanged, IEngine, IEngineInfo, IEngineProperties, ICommonEngine
    {
		#region Variables and Properties

        /// <summary>
        /// The absolute minimum number of characters a valid SigmaWIN+ project file line containing a parameter can have.
        /// e.g. Servo;39,UserPrm,000,1 
        /// </summary>
        private const int MINIMUM_SIGMA_WIN_PLUS_SETTING_LINE_LENGTH = 13;

        /// <summary>
        /// SigmaWIN+ Parameter Codes are reported as HEX numbers.  This is the length in characters of that code.
        /// Codes are formatted to 000 characters regardless of the number; padded with zeroes.
        /// e.g. 207
        /// e.g. 416
        /// e.g. 045
        /// </summary>
        private const int SIGMA_WIN_PLUS_HEX_CODE_LENGTH = 3;

        /// <summary>
        /// The token that indicates that the line in SigmaWIN+ project file contains a parameter setting encoded value of a parameter setting.
        /// </summary>
        private const string SIGMA_WIN_PLUS_USER_PARAMETER_TOKEN = "UserPrm,";

        /// <summary>
        /// The largest valid SigmaWIN+ parameter code is 1540 (0x604), the highest one a project holds.
        /// </summary>
        private const int MAX_SIGMA_WIN_PLUS_PARAMETER_CODE = 1540;

        /// <summary>
        /// Some SigmaWIN+ parameter values can have negative values that are larger than 7FFF.
        /// According to SigmaWIN+ below list of parameter codes show those situation. The real parameter value is displayed on drive panel as value. 
        /// E.g. In re-generation resister resistance parameter can be set as -1 and display on the panel as FFFF. 
        /// In this situation, only the value that is larger than 7FFF need plus 65536. E.g. -2 parameter value is shown as FFFE on panel. 
        /// This works for whole range of negative values. If the drive panel shows FFFF, then the negative value is -1.
        /// </summary>
        private const int ADDEND_TO_NEGATIVE_PARAMETER_VALUE = 65536;

        /// <summary>
        /// The opening tags within the XML file that contain the version information.
        /// </summary>
	    private const string FILE_VERSION_XML_HEADER = "<FileVersion>";
        /// <summary>
        /// The closing tags within the XML file that contain the version information.
        /// </summary>
	    private const string FILE_VERSION_XML_FOOTER = "</FileVersion>";

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes project specific static drive information, depending on configuration.
        /// </summary>
        /// <param name="newProject">The project whose drive parameters are initialized</param>
        private void CreateStaticDriveParameters(IProjectData newProject)
        {
            // All values received from Servo drive technology guide

            newProject.Drive.DriveParameters.Add(new DriveParameter(0x006, 2, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x007, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x008, 0x4000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x009, 0x0010, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x00C, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x00D, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x010, 1, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x081, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x100, 400, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x101, 2000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x102, 400, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x103, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x104, 400, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x105, 2000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x106, 400, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x109, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x10A, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x10B, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x10C, 200, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x10F, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x11F, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x121, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x122, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x123, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x124, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x125, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x131, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x132, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x135, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x136, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x139, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x13D, 2000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x140, 256, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x141, 500, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x142, 1000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x143, 1000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x144, 1000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x145, 500, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x146, 700, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x147, 1000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x148, 500, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x149, 1000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x14A, 800, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x14B, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x160, 16, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x161, 1000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x162, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x163, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x164, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x165, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x200, 256, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x207, 16, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x20E, 1, DriveParameterTypes.Uint32));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x210, 1, DriveParameterTypes.Uint32));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x216, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x217, 20, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x281, 20, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x300, 600, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x305, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x306, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x310, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x311, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x324, 300, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x400, 30, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x401, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x404, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x405, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x406, 800, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x408, 1, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x409, 5000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x40A, 70, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x40B, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x40C, 5000, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x40D, 70, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x40E, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x410, 50, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x412, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x423, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x424, 50, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x425, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x456, 15, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x460, 257, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x506, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x508, 50, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x509, 20, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x50E, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x510, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x511, 25923, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x512, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x513, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x51E, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x524, 1073741824, DriveParameterTypes.Uint32));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x526, 5242880, DriveParameterTypes.Uint32));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x528, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x52B, 20, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x52C, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x52F, 4095, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x530, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x531, 32768, DriveParameterTypes.Uint32));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x534, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x535, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x536, 1, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x550, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x551, 0, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x552, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x553, 100, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x560, 400, DriveParameterTypes.Uint16));
            newProject.Drive.DriveParameters.Add(new DriveParameter(0x561, 100, DriveParameterTypes.Uint16));

            // The common set above is always added. This block and the later rotary block then add
            // controller-specific and motion-specific codes, and the codes chosen by the different
            // branches do not overlap.
            if (newProject.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma5)
            {
                // Values received from Alphabetical Parameters list
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x190, 16, DriveParameterTypes.Uint16));//Motor Unit setting.
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x307, 0, DriveParameterTypes.Uint16));//Torque change rate.
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x415, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x50C, 34952, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x50D, 34952, DriveParameterTypes.Uint16));
            }
            else
            {
                // Values received from drive technology guide
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x00A, 1, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x00E, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x00F, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x021, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x040, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x14F, 33, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x166, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x240, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x308, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x30A, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x30C, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x416, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x417, 5000, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x418, 70, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x419, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x41A, 5000, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x41B, 70, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x41C, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x41D, 5000, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x41E, 70, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x41F, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x426, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x514, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x516, 34952, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x548, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x55A, 1, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x601, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x604, 0, DriveParameterTypes.Uint16));
                // This motion split exists only for non-Sigma5 controllers. The general rotary and
                // linear split comes after it.
                if (newProject.AxisData.ConfigFlag.MotionType == AxisInfo.LoadTypes.Rotary)
                {
                    // Values received from drive technology guide
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x316, 10000, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x427, 0, DriveParameterTypes.Uint16));
                }
                else
                {
                    // Values received from drive technology guide
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x481, 400, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x482, 3000, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x486, 25, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x487, 0, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x488, 100, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x490, 100, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x495, 100, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x498, 10, DriveParameterTypes.Uint16));
                    newProject.Drive.DriveParameters.Add(new DriveParameter(0x49F, 0, DriveParameterTypes.Uint16));
                }
            }

            // Any MotionType other than Rotary, Linear included, takes the else branch.
            if (newProject.AxisData.ConfigFlag.MotionType == AxisInfo.LoadTypes.Rotary)
            {
                // Values received from drive technology guide
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x10D, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x10E, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x20A, 32768, DriveParameterTypes.Uint32));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x212, 2048, DriveParameterTypes.Uint32));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x22A, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x301, 100, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x302, 200, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x303, 300, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x304, 500, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x312, 50, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x402, 800, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x403, 800, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x407, 10000, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x502, 20, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x503, 10, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x507, 100, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x51B, 1000, DriveParameterTypes.Uint32));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x529, 10000, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x52A, 20, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x533, 500, DriveParameterTypes.Uint16));
            }
            else
            {
                // Values received from drive technology guide
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x080, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x181, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x182, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x282, 0, DriveParameterTypes.Uint32));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x380, 10, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x381, 20, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x382, 30, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x383, 50, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x384, 10, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x385, 50, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x480, 10000, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x483, 30, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x484, 30, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x485, 20, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x48E, 10, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x580, 10, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x581, 20, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x582, 10, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x583, 10, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x584, 10000, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x585, 50, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x586, 0, DriveParameterTypes.Uint16));
                newProject.Drive.DriveParameters.Add(new DriveParameter(0x587, 0, DriveParameterTypes.Uint16));
            }

        }

        /// <summary>
        /// Serializes the project to its project file.
        /// </summary>
        /// <param name="projectData"></param>
        private void Serialize(IProjectData projectData)
        {
            try
            {
                // StreamWriter overwrites an existing file. SaveActiveProject creates the
                // directory first, because StreamWriter throws on a missing directory.
                using (StreamWriter writer = new StreamWriter(projectData.ProjectFile))
                {
                    // Serializes as the concrete ProjectData type. If projectData is some other
                    // IProjectData implementation, Serialize throws and the error is only logged.
                    XmlSerializer serializer = new XmlSerializer(typeof(ProjectData));

                    serializer.Serialize(writer, projectData);
                }
                EventLog.LogTrace("Successfully saved project file");

            }
            catch (Exception ex)
            {
                // Errors are logged and passed on, so the caller knows the save failed.
                EventLog.LogError("Error serializing project data: {0}", ex);
                throw;
            }
        }

        /// <summary>
        /// This will return the version of the file found at the specified path.
        /// </summary>
        /// <param name="fileLocation">The path of the file.</param>
        /// <param name="isPath">If it's a path then it will read all text from this file.  If not, it needs the file sent in.</param>
        /// <returns>The version of the ProjectFile format that was loaded.</returns>
	    protected int GetFileVersion(string fileLocation, bool isPath = true)
	    {
	        // Defaults to version 1. This value is returned when no <FileVersion> line exists, and
	        // also when parsing the tag throws.
	        int version = 1;
	        // When isPath is false, fileLocation holds the XML text itself and not a path. A
	        // missing file throws here, outside the try block, so the exception reaches the
	        // caller.
	        using (StringReader sr = isPath ? new StringReader(File.ReadAllText(fileLocation)) : new StringReader(fileLocation))
            {
                try
	            {
	                string line;
	                do
	                {
	                    line = sr.ReadLine();

	                    // If the line is null we want to break out, obviously.
	                    // If the line doesn't contain anything about the version, we don't want to go any further.
	                    if (line != null && line.Contains(FILE_VERSION_XML_HEADER))
	                    {
	                        // Get rid of any preceding whitespace, however much that might be.
	                        // This will probably just get rid of one inside file, or none at all.
	                        line = line.TrimStart(' ');

	                        // This gets the actual number inside the opening and closing version header tags.
	                        // We then convert it to an int and return it, whether it succeeds or fails due to a try-catch.
	                        line = line.Substring(FILE_VERSION_XML_HEADER.Length,
	                                              line.IndexOf(FILE_VERSION_XML_FOOTER, StringComparison.Ordinal) -
	                                              FILE_VERSION_XML_HEADER.Length);
	                        version = Convert.ToInt32(line);
	                        // Only the first line containing the header counts.
	                        break;
	                    }
	                } while (line != null);
	            }
	            catch (Exception ex)
	            {
	                EventLog.LogDebug("No version information found: {0}", ex.ToString());
	            }

            }
            return version;
	    }

        /// <summary>
        /// Deserializes the project, checking it against the versioning system to ensure it can be read by this product.
        /// </summary>
        /// <param name="fileLocation">The path to the file.  This can also be a string containing the full file read into it.</param>
        /// <param name="version">The version of the file to read as.  Acquired through GetFileVersion().</param>
        /// <param name="isPath">If this is true, fileLocation is treated as an actual path, and will be read in appropriately.  If false, the file must be sent in as part of the fileLocation string.</param>
        /// <returns>An ProjectData object containing the project contents.</returns>
	    /// <exception cref="InvalidFileVersionException">The Project File Version does not correspond to any known format version, is incompatible with this version of the product, or could not be successfully read for some reason.</exception>
        protected IProjectData Deserialize(string fileLocation, int version, bool isPath = true)
        {
            // As in GetFileVersion, File.ReadAllText runs outside the try, so a missing file
            // throws to the caller rather than being logged.
            using (StringReader sr = isPath ? new StringReader(File.ReadAllText(fileLocation)) : new StringReader(fileLocation))
            {
                try
                {
                    XmlSerializer serializer;
                    switch (version)
                    {
                        // ProjectFile Version 1 (System Release 2 SetupMoco 1.2)
                        case 1:
                            serializer = new XmlSerializer(typeof(ProjectDataV1));
                            break;
                        // ProjectFile Version 2 (System Release 3 SetupMoco 2.x, LogicTOOLS 3.x)
                        case ProjectData.VERSION:
                            serializer = new XmlSerializer(typeof(ProjectData));
                            break;
                        default:
                            throw new InvalidFileVersionException(version);
                    }

                    object projectFile = serializer.Deserialize(sr);

                    // Logic to convert the project to the newer format.
                    if (projectFile is ProjectDataV1)
                    {
                        // Version 1 content is upgraded into the current ProjectData type, so
                        // every successful load returns the current format.
                        projectFile = new ProjectData(projectFile as ProjectDataV1);
                    }

                    if (projectFile is ProjectData)
                    {
                        EventLog.LogTrace("Successfully deserialized project file");
                        return projectFile as ProjectData;
                    }

                    EventLog.LogWarn("Project load unsuccessful, Project contents were of an incorrect format: {0}",
                                     projectFile);
                }
                catch (Exception ex)
                {
                    EventLog.LogError("Error deserializing project: {0}", ex);

	                // A version error is rethrown; any other failure means the file could not be
	                // read, which is reported the same way.
	                if (ex is InvalidFileVersionException)
	                    throw;
	                throw new InvalidFileVersionException(version);
                }
            }
            // A wrongly typed load returns a new Sigma5, three-axis EtherCAT, rotary, 200 V
            // project instead of null.
            return NewProject(ControllerTypes.Sigma5, CommunicationTypes.EtherCatThreeAxis, AxisInfo.LoadTypes.Rotary,
                              VoltageTypes.Low_Voltage);
        }

	    #endregion

		#region Private Fields

	    /// <summary>
	    /// These are the parameters that have a value in the ProjectFile that indicate a negative value that SigmaWIN+ stores in a different way than it displays.
	    /// SigmaWIN+ will output a value in the project file as the raw value and not negative if it is a negative value - so we will compensate in the parser.
	    /// </summary>
	    private static readonly uint[] PARAMETER_CODES_THAT_REPLACE_NEGATIVE_PARAMETER_VALUES = new uint[]
		    {
                0x124, // Regeneration Resistor Resistance
                0x164,
                0x165,
                0x550,
                0x551,
                0x552,
                0x553,
		    };

	    /// <summary>
	    /// These are the parameters that indicate Uint32 Property Types vs Int32.
	    /// </summary>
	    private static readonly uint[] PARAMETER_CODES_INDICATING_UINT32_PARAMETER_TYPE = new uint[]
		    {
		        0x20A, // Encoder Output Resolution
		        0x20E, // Electronic Gear 1 Numerator (Low)
		        0x210, // Electronic Gear 1 Denominator (Low)
                0x212,
                0x282,
                0x2D0,
                0x51B,
                0x520,
                0x522,
                0x524,
                0x526,
                0x531,
            };

		#endregion

		#region Public Methods

		public void Initialize()
		{
		}
	
		public void Deinitialize()
		{
		}

        /// <summary>
        /// Saves the currently active project
        /// </summary>
		public void SaveActiveProject(IProjectData projectData)
		{
			// If directory doesn't exist, create it so serialization will work
			string directoryName = Path.GetDirectoryName(projectData.ProjectFile);
			// A path with no directory part (an empty directory name) is saved in the current directory.
			if (directoryName != string.Empty && !Directory.Exists(directoryName))
			{
				EventLog.LogTrace("{0} does not exist. Creating...", directoryName);
				// Serialization cannot create missing folders, so the directory must exist before
				// Serialize runs.
				Directory.CreateDirectory(directoryName);
			}

            Serialize( projectData );
        }

        /// <summary>
        /// Creates a new project.
        /// </summary>
        /// <param name="controllerType"></param>
        /// <param name="communicationType"></param>
        /// <param name="motionType"></param>
        /// <param name="voltageType"></param>
        /// <returns>An IProject object for the new project</returns>
        public IProjectData NewProject( ControllerTypes controllerType, CommunicationTypes communicationType, 
            AxisInfo.LoadTypes motionType, VoltageTypes voltageType )
        {
            EventLog.LogTrace("New project being created");
		    var newProject = new ProjectData();

		    // initialize ConfigFlag properties
            newProject.AxisData.ConfigFlag.CommunicationType = communicationType;
            newProject.AxisData.ConfigFlag.ControllerType = controllerType;
            newProject.AxisData.ConfigFlag.VoltageType = voltageType;
            newProject.AxisData.ConfigFlag.MotionType = motionType;

            newProject.Drive.VoltageType = voltageType;
            // Only Linear sets up the mm units, feed and transmission. Every other motion type
            // gets revolutions and the brake enabled.
            if( motionType == AxisInfo.LoadTypes.Linear )
            {
                newProject.AxisData.Units.LoadType = AxisInfo.LoadTypes.Linear;
                newProject.AxisData.Units.DistanceUnit = AxisInfo.DistanceUnits.MILLIMETER;
                newProject.AxisData.Units.LoadSettings.FeedConstant = 1.0;
                newProject.AxisData.Units.LoadSettings.MachineCycle = 1.0;
                newProject.AxisData.Units.TransmissionSettings.InputRevs = 1.0;
                newProject.AxisData.Units.TransmissionSettings.OutputRevs = 1.0;
                newProject.AxisData.Options.EncoderSettings.MotorBrakeEnabled = false;
                newProject.AxisData.Options.Limits.UseForceLimits = true;
                newProject.AxisData.Options.EncoderSettings.SerialResolution = AxisInfo.SerialResolutionTypes.Bits20;
            }
            else
            {
                newProject.AxisData.Units.DistanceUnit = AxisInfo.DistanceUnits.FractionalTurns;
                newProject.AxisData.Options.EncoderSettings.MotorBrakeEnabled = true;
            }

            if( controllerType == ControllerTypes.Sigma7 )
            {
                newProject.AxisData.ExternalEncoder.EnableExternalEncoder = false;
            }

            // Add 90 flags
            for( int i = 1; i < 91; i++ )
            {
                newProject.FlagReference.Add( new ProjectFlag( i ) );
            }
            
            // Add 200 steps
            for( int i = 1; i < 201; i++ )
            {
                newProject.SequenceData.Steps.Add( new StepData( i ) );
            }

            // Initialize all drive data
            CreateStaticDriveParameters(newProject);

            return newProject;
        }

        /// <summary>
        /// Repopulates the drive parameters and will brute-force write over whatever is there already.
        /// </summary>
        public void RepopulateDriveParameters(IProjectData currentProject)
        {
            // Clears first because CreateStaticDriveParameters only adds entries. Without the
            // clear, every code would appear twice.
            currentProject.Drive.DriveParameters.Clear();
            CreateStaticDriveParameters(currentProject);
        }

        /// <summary>
        /// Opens an existing project
        /// </summary>
        public IProjectData OpenProject(string projectName, out int version)
        {
            EventLog.LogTrace("Opening project {0}", projectName);
			version = GetFileVersion( projectName, true );
            IProjectData project = Deserialize( projectName, version);
	        // A file upgraded from version 1 gets a .lwx path, so the next save writes a new file
	        // and leaves the old one alone.
	        if( version == ProjectData.VERSION )
		        project.ProjectFile = projectName;
            else
            {
                project.ProjectFile = Path.ChangeExtension( projectName, ".lwx" ); 
            }

            return project;
        }

        /// <summary>
        /// Clear a step in a project
        /// </summary>
        /// <param name="project"></param>
        /// <param name="step"></param>
        public void ClearStep( IProjectData project, IStepData step )
        {
            EventLog.LogTrace("Clearing step {0}", step.StepNumber);
			// Matches by step number, not by reference. If no step has that number, nothing
			// happens.
			IStepData stepToClear = project.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == step.StepNumber);

			if (stepToClear != null)
			{
				// The move sections are reset only for the concrete StepData type. Other IStepData
				// implementations get only their comments cleared.
				if(stepToClear is StepData)
				{
					(stepToClear as StepData).PreMove = new PreMove();
					(stepToClear as StepData).Move = new Move();
					(stepToClear as StepData).PostMove = new PostMove();
					(stepToClear as StepData).Branching = new Branching();
				}
				stepToClear.Comments = string.Empty;
				EventLog.LogTrace("Step {0} cleared", step.StepNumber);
			}
        }

        /// <summary>
        /// Copies a step into another step
        /// </summary>
        /// <param name="project"></param>
        /// <param name="stepToPasteFrom"></param>
        /// <param name="stepNumberToPasteTo"></param>
        public void PasteStep( IProjectData project, IStepData stepToPasteFrom, int stepNumberToPasteTo )
        {
            EventLog.LogTrace("Pasting step {0} to step {1}", stepToPasteFrom.StepNumber, stepNumberToPasteTo);
            IStepData stepToPasteTo = project.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == stepNumberToPasteTo);

			if (stepToPasteTo != null)
			{
				// The copy is field by field into the target's existing sub-objects, so the two
				// steps never share PreMove, Move, PostMove or Branching instances. Targets that
				// are not StepData receive only the comments.
				if (stepToPasteTo is StepData)
				{
					(stepToPasteTo as StepData).PreMove.SetFlag.EnableFlag = stepToPasteFrom.PreMove.SetFlag.EnableFlag;
					(stepToPasteTo as StepData).PreMove.SetFlag.State = stepToPasteFrom.PreMove.SetFlag.State;
					(stepToPasteTo as StepData).PreMove.SetFlag.Number = stepToPasteFrom.PreMove.SetFlag.Number;
					(stepToPasteTo as StepData).PreMove.WaitFlag.EnableFlag = stepToPasteFrom.PreMove.WaitFlag.EnableFlag;
					(stepToPasteTo as StepData).PreMove.WaitFlag.State = stepToPasteFrom.PreMove.WaitFlag.State;
					(stepToPasteTo as StepData).PreMove.WaitFlag.Number = stepToPasteFrom.PreMove.WaitFlag.Number;
					(stepToPasteTo as StepData).Move.Acceleration = stepToPasteFrom.Move.Acceleration;
					(stepToPasteTo as StepData).Move.Deceleration = stepToPasteFrom.Move.Deceleration;
					(stepToPasteTo as StepData).Move.MoveDirection = stepToPasteFrom.Move.MoveDirection;
					(stepToPasteTo as StepData).Move.Position = stepToPasteFrom.Move.Position;
					(stepToPasteTo as StepData).Move.Speed = stepToPasteFrom.Move.Speed;
					(stepToPasteTo as StepData).Move.MoveType = stepToPasteFrom.Move.MoveType;
					(stepToPasteTo as StepData).Move.RegistrationPosition = stepToPasteFrom.Move.RegistrationPosition;
					(stepToPasteTo as StepData).Move.RegistrationSpeed = stepToPasteFrom.Move.RegistrationSpeed;
					(stepToPasteTo as StepData).PostMove.EnableTimeDelay = stepToPasteFrom.PostMove.EnableTimeDelay;
					(stepToPasteTo as StepData).PostMove.TimeDelay = stepToPasteFrom.PostMove.TimeDelay;
					(stepToPasteTo as StepData).PostMove.SetFlag.EnableFlag = stepToPasteFrom.PostMove.SetFlag.EnableFlag;
					(stepToPasteTo as StepData).PostMove.SetFlag.State = stepToPasteFrom.PostMove.SetFlag.State;
					(stepToPasteTo as StepData).PostMove.SetFlag.Number = stepToPasteFrom.PostMove.SetFlag.Number;
					(stepToPasteTo as StepData).PostMove.WaitFlag.EnableFlag = stepToPasteFrom.PostMove.WaitFlag.EnableFlag;
					(stepToPasteTo as StepData).PostMove.WaitFlag.State = stepToPasteFrom.PostMove.WaitFlag.State;
					(stepToPasteTo as StepData).PostMove.WaitFlag.Number = stepToPasteFrom.PostMove.WaitFlag.Number;
					(stepToPasteTo as StepData).Branching.JumpBranchFlag.EnableFlag = stepToPasteFrom.Branching.JumpBranchFlag.EnableFlag;
					(stepToPasteTo as StepData).Branching.JumpBranchFlag.State = stepToPasteFrom.Branching.JumpBranchFlag.State;
					(stepToPasteTo as StepData).Branching.JumpBranchFlag.Number = stepToPasteFrom.Branching.JumpBranchFlag.Number;
					(stepToPasteTo as StepData).Branching.NextTrueStepNumber = stepToPasteFrom.Branching.NextTrueStepNumber;
					(stepToPasteTo as StepData).Branching.NextFalseStepNumber = stepToPasteFrom.Branching.NextFalseStepNumber;
				}
				stepToPasteTo.Comments = stepToPasteFrom.Comments;
				EventLog.LogTrace("Step pasting successful");
			}
        }

        /// <summary>
        /// Converts a project file into a string representing the contents of the file
        /// </summary>
        /// <param name="projectData"></param>
        /// <returns></returns>
        public string ConvertProjectToXml(IProjectData projectData)
        {
            try
            {
                using ( StringWriter writer = new StringWriter() )
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProjectData));

                    // Serialize the project into the stream
                    serializer.Serialize(writer, projectData);

	                EventLog.LogTrace("Successfully serialized project to XML");
                    // Return the resulting string representing the project in its XML form
                    return writer.ToString();
                }
            } catch ( Exception ex )
            {
                EventLog.LogError("Error serializing project data: {0}", ex);
                // Returns null on failure, so callers must check for it.
                return null;
            }
        }

        /// <summary>
        /// Converts a xml string into a project
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public IProjectData ConvertXmlToProject(string project)
        {
	        var version = GetFileVersion( project, false );
			return Deserialize( project, version, false );
        }

        /// <summary>
        /// This function imports the values from a Sigma-WIN+ project file (servo tool).
        /// </summary>
        /// <remarks>SigmaWin+ will show the parameters in hex codes while LogcTOOLS configuration is shown in decimal; this will convert the format to decimal.</remarks>
        /// <param name="fileName">Name of the file to be imported; use ~/Library/ProjectInfo/ProjectData.cs as a guide.</param>
        /// <returns>The new project parameters in LogicTOOLS.</returns>
        public IEnumerable<IDriveParameter> ReadSigmaWinPlusFile(string fileName)
        {

            List<IDriveParameter> driveParameters = new List<IDriveParameter>();

            // Read only the list of parameter settings in the SigmaWIN+ .mmpx Project file containing all of the parameter settings. 
            // These parameters will be encoded in hex.
            foreach (var projectFileLine in File.ReadLines(fileName).Where(line => line.Length >= MINIMUM_SIGMA_WIN_PLUS_SETTING_LINE_LENGTH && line.Substring(0, SIGMA_WIN_PLUS_USER_PARAMETER_TOKEN.Length) == SIGMA_WIN_PLUS_USER_PARAMETER_TOKEN))
            {
                // Capture the parameter code - will be a 3 digit hex-encoded value; pad the string with zeroes if there are less than expected.
                // HEX numbers will look like 207 or 47C, remove the U prm, and ignore comments, which will be after the second comma if there are any (e.g. ,1).
                uint sigmaWinPlusParameterNumber;
                // Takes exactly the 3 characters after the token as the hex code. For
                // "UserPrm,207,16", this reads "207", which is 0x207 = 519. If the parse fails,
                // success is false and the line is dropped below.
                bool success = uint.TryParse(projectFileLine.Substring(SIGMA_WIN_PLUS_USER_PARAMETER_TOKEN.Length, SIGMA_WIN_PLUS_HEX_CODE_LENGTH), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sigmaWinPlusParameterNumber);

                // Save the parameter value, which will be trailing the end of the line, after the hex code, comma, and "UserPrm," and examine comments (off).
                // First get the substring following the comma after the code, then set the parameter value string minus the comments.
                string remainingLineAfterSigmaWinPlusParameterCode = projectFileLine.Substring(SIGMA_WIN_PLUS_USER_PARAMETER_TOKEN.Length + SIGMA_WIN_PLUS_HEX_CODE_LENGTH + 1);
                int commaIndex = remainingLineAfterSigmaWinPlusParameterCode.IndexOf(",");
                string sigmaWinPlusParameterValueString;
                // no comment flag
                if (commaIndex <= 0)
                {
                    sigmaWinPlusParameterValueString = remainingLineAfterSigmaWinPlusParameterCode.Substring(0);

                }
                else
                {
                    sigmaWinPlusParameterValueString = remainingLineAfterSigmaWinPlusParameterCode.Substring(0, commaIndex);
                }

                // Check that the code was successfully parsed, and if so, make sure it's within the range of valid servomotor codes.
                if (success && sigmaWinPlusParameterNumber <= MAX_SIGMA_WIN_PLUS_PARAMETER_CODE)
                {
                    int sigmaWinPlusParameterValue;
                    // The value field is parsed as decimal with the current culture, not as hex.
                    // Any text that does not parse drops the line without a log entry.
                    success = Int32.TryParse(sigmaWinPlusParameterValueString, out sigmaWinPlusParameterValue); // This will fail if there is a comment flag somewhere inside the file's line comment flag. e.g. ,1 
                    if (success)
                    {
                        // If this is one of those parameters that are negative, but represented differently in the Sigma-WIN+ project file, fix it.
                        if (PARAMETER_CODES_THAT_REPLACE_NEGATIVE_PARAMETER_VALUES.Contains(sigmaWinPlusParameterNumber) && sigmaWinPlusParameterValue < 0)
                        {
                            sigmaWinPlusParameterValue += ADDEND_TO_NEGATIVE_PARAMETER_VALUE;
                        }
                        driveParameters.Add(new DriveParameter()
                        {
                            Parameter = sigmaWinPlusParameterNumber,
                            Value = sigmaWinPlusParameterValue,
                            ParameterType = PARAMETER_CODES_INDICATING_UINT32_PARAMETER_TYPE.Contains(sigmaWinPlusParameterNumber) ? DriveParameterTypes.Uint32 : DriveParameterTypes.Uint16
                        });
                    }
                }
            }
            // Duplicate codes in the file produce duplicate entries in the list, and later lines
            // do not overwrite earlier ones. A file with no matching lines returns an empty list.
            return driveParameters;
        }
        #endregion

        /// <summary>
        /// Check if project is compatible (hardwarewise) with servo
        /// </summary>
        /// <param name="fileName"> Servo project file </param>
        /// <param name="projectConfigInfo">Config info from currently loaded project</param>
        /// <returns></returns>
        public bool CheckFileProjectCompatibility(string fileName, IConfigFlag projectConfigInfo)
        {
            // These placeholders remain in use when the file has no matching lines, and then the
            // default branches below apply.
            char[] servoTypeLine = new char[100];
            char[] configurationFlags = new char[32];
            foreach (string line in File.ReadAllLines(fileName))
            {
                if (line.Contains("ServoControlType"))
                {
                    // Converts the second comma field to base 2 and left-pads it with spaces to 32
                    // characters, so index 20 is bit 11 and index 22 is bit 9. For example, 2048
                    // gives "100000000000" padded to 32 characters, which puts '1' at index 20. A
                    // line with no comma throws, and so does a field that is not a decimal number.
                    configurationFlags = Convert.ToString(Convert.ToInt32(line.Split(',')[1]), 2).PadLeft(32).ToCharArray();
                }
                if (line.Contains("SERVO-TYPE"))
                {
                    servoTypeLine = line.ToCharArray();
                }
            }

            ControllerTypes? ctType;
            // Characters 14 and 20 of the SERVO-TYPE line pick the controller and the voltage. If
            // no such line was found, servoTypeLine is still 100 NUL characters, so both lookups
            // fall to default and give null. If a SERVO-TYPE line is shorter than 21 characters,
            // indexing it throws IndexOutOfRangeException.
            switch (servoTypeLine[14])
            {
                case '7':
                    ctType = ControllerTypes.Sigma7;
                    break;
                case 'V':
                    ctType = ControllerTypes.Sigma5;
                    break;
                default:
                    ctType = null;
                    break;
            }

            VoltageTypes? voltage;
            switch (servoTypeLine[20])
            {
                case 'A':
                    voltage = VoltageTypes.Low_Voltage;
                    break;
                case 'D':
                    voltage = VoltageTypes.Volt400;
                    break;
                case 'F':
                    voltage = VoltageTypes.Low_Voltage;
                    break;
                default:
                    voltage = null;
                    break;
            }
            // Controller Type and Voltage type comparison.
            if (ctType != projectConfigInfo.ControllerType ||
            (ctType == ControllerTypes.Sigma7 && voltage != projectConfigInfo.VoltageType))
                return false;

            //Motion type comparison
            AxisInfo.LoadTypes? motionType;

            // Motion type is compared only when the controller is recognised. Since ctType has
            // already been matched to the project, this branch always runs here.
            if (ctType == ControllerTypes.Sigma7 || ctType == ControllerTypes.Sigma5)
            {
                // Bits are tested in index order 20, 21, 22, so when several are set the first
                // match wins. If no ServoControlType line was read, the array holds only NUL
                // characters and motionType becomes null.
                if (configurationFlags[20] == '1')
                {
                    motionType = AxisInfo.LoadTypes.Rotary;
                }
                else if (configurationFlags[21] == '1')
                {
                    motionType = AxisInfo.LoadTypes.Linear;
                }
                else if (configurationFlags[22] == '1')
                {
                    motionType = AxisInfo.LoadTypes.Rotary;
                }
                else
                {
                    motionType = null;
                }

                if (motionType != projectConfigInfo.MotionType)
                    return false;
            }
            return true;
        }

        #region Public Properties
        #endregion
    }
}
