/*
 * Order event arguments extended with a public integer ExecuteCode, starting at 0, for handlers to
 * set.
 */
using Pms.Common.TaskDBInterface;
using Pms.Common.SystemEnum;

namespace Pms.EventLibrary.TaskEventArgs
{ 
  public class P_RestartHisOrderExecuteEventArgs:P_OrderEventArgs
  {
    public int ExecuteCode=0;

    public P_RestartHisOrderExecuteEventArgs(COrderData sOrderData)
        :base(sOrderData)
    { 
    }
  }
}
