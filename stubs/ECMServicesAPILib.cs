// Stand-in for INSITE's ECMSERVICESAPILib and CONMANEVENTSLib type libraries: only the types the page uses.
namespace ECMSERVICESAPILib
{
    /// <summary>
    /// The connection types a feature supports.
    /// </summary>
    public enum ConnectionTypesEnum
    {
    }

    /// <summary>
    /// The kind of link to the ECM.
    /// </summary>
    public enum ConnectionTypeConstants
    {
        ConnectionTypeDatalink,
        ConnectionTypeSimulator
    }

    /// <summary>
    /// Result of an ECM operation.
    /// </summary>
    public enum ResponseConstants
    {
        Pass = 0,
        Aborted = 1
    }
}

namespace CONMANEVENTSLib
{
    /// <summary>
    /// Notified when the link to the ECM drops and returns.
    /// </summary>
    public interface IConnectionLostEvents
    {
        void ConnectionInterrupted();

        void ConnectionRestored();
    }
}
