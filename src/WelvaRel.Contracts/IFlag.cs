using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel
{
    /// <summary>
    /// A numbered flag of the indexer and its state.
    /// </summary>
    public interface IFlag
    {
        int Number { get; set; }
        FlagStates State { get; set; }
    }
}
