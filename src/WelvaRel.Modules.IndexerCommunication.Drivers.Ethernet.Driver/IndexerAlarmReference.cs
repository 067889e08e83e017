using WelvaRel.IndexerCommunication;

namespace WelvaRel.Modules.IndexerCommunication.Drivers.Ethernet.Driver
{
    /// <summary>
    /// One entry of the indexer's alarm reference list, filled field by field from its XML.
    /// </summary>
    internal class IndexerAlarmReference : IIndexerAlarmReference
    {
        #region | Properties |

        public string Code { get; set; }
        public string Severity { get; set; }
        public string Class { get; set; }
        public string Subclass { get; set; }
        public string Description { get; set; }
        public string LongDescription { get; set; }

        #endregion
    }
}
