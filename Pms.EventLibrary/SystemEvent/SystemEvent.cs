/*
 * Five sender-only delegate types, except SystemStartedHandler adds a success flag and
 * SystemStartingHandler returns bool.
 */
namespace Pms.EventLibrary.SystemEvent
{
    public delegate void PmsButtonCheckHandler(object sender);

    public delegate void PmsMenuCheckHandler(object sender);

    public delegate void SystemClosedHandler(object sender);

    public delegate void SystemStartedHandler(object sender, bool StartSuccess);

    public delegate bool SystemStartingHandler(object sender);
}
