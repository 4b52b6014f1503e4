/*
 * Declares IOrderFactory, whose implementers expose one method, LoopProcess.
 */
namespace Pms.BussinessLibrary.TaskFactory
{
    public interface IOrderFactory
    {
        void LoopProcess();
    }
}
