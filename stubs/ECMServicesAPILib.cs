// Stand-in for INSITE's ECMSERVICESAPILib and CONMANEVENTSLib type libraries: only the types the page uses.
namespace ECMSERVICESAPILib
{
    public enum ConnectionTypesEnum
    {
    }

    public enum ConnectionTypeConstants
    {
        ConnectionTypeDatalink,
        ConnectionTypeSimulator
    }

    public enum ResponseConstants
    {
        Pass = 0,
        Aborted = 1
    }
}

namespace CONMANEVENTSLib
{
    public interface IConnectionLostEvents
    {
        void ConnectionInterrupted();

        void ConnectionRestored();
    }
}
