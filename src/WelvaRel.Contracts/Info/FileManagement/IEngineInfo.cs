/*
 * Declares the file management contract: opening, creating and saving projects, clearing and
 * pasting steps, converting between a project and XML text, and reading drive parameter files.
 * InheritedExport makes MEF export every class that implements the interface, under this interface
 * as its contract.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Info.FileManagement
{
    /// <summary>
    /// The file management engine: project files, new projects, steps and drive parameter files.
    /// </summary>
    [InheritedExport]
    public interface IEngineInfo
    {
        IProjectData OpenProject(string projectName, out int version);
        /// <summary>
        /// The four arguments have the same types, in the same order, as the Tuple that
        /// INewProjectPromptViewModel.PopupClosed passes on.
        /// </summary>
        IProjectData NewProject(ControllerTypes controllerType, CommunicationTypes communicationType, LoadTypes motionType, VoltageTypes voltageType);
        void SaveActiveProject(IProjectData projectData);
        void ClearStep(IProjectData project, IStepData step);
        void PasteStep(IProjectData project, IStepData stepToPasteFrom, int stepNumberToPasteTo);
        string ConvertProjectToXml(IProjectData projectData);
        IProjectData ConvertXmlToProject(string project);
        void RepopulateDriveParameters(IProjectData currentProject);
        IEnumerable<IDriveParameter> ReadSigmaWinPlusFile(string fileName);
        bool CheckFileProjectCompatibility(string fileName, IConfigFlag projectConfigInfo);
    }

    /// <summary>
    /// Declares no members and carries no InheritedExport, so nothing is exported under it.
    /// </summary>
    public interface IEngineProperties
    {
    }
}
