/*
 * Declares the step-template controller, which has one empty private method.
 */
namespace Pms.InternalInterface.Controllers
{
    /// <summary>
    /// 步骤模板控制
    /// </summary>
    public sealed class CStepBookController
    {
        private void ModifyStepBook()
        {
        }
    }
}
