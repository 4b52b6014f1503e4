/*
 * Binds, reads, lists, removes and resets task-to-material bindings kept in the MaterialBinding
 * table, which is reached through the shared DBHost.Instance. Each PMS_mid_MaterialBinding row is
 * turned into a Material on the way out. Every method first logs its call with
 * CAgvsInterface.AppendDebug, at Info for changes and Debug for reads. It then reports its outcome
 * twice: as the bool return and as an EFailCode out value. The class has no fields, so calls need
 * no order and share only the database.
 */
using PmsCoreDB;
using ProjectManagingSystem;
using Pms.InternalInterface.Enums;
using Pms.InternalInterface.Models;
using System.Collections.Generic;

namespace Pms.InternalInterface.Controllers
{
    public class CTaskMaterialController
    {
        /// <summary>
        /// 绑定任务物料
        /// </summary>
        /// <param name="TaskID">任务ID</param>
        /// <param name="sMaterial">物料</param>
        public bool BindingTaskMaterial(string TaskID, Material sMaterial, out EFailCode failcode)
        {
            // sMaterial must be non-null, since ToString is called on it here before anything
            // else.
            string strLog = string.Format("TaskMaterialController->BindingTaskMaterial:TaskID={0},Material={1}", TaskID, sMaterial.ToString());
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Info);

            // Writes TaskID onto the caller's own Material object, so the caller sees the change
            // even if the update fails; the result and failcode both come from
            // Material.UpdateToDB.
            sMaterial.TaskID = TaskID;
            return sMaterial.UpdateToDB(out failcode);
        }

        /// <summary>
        /// 根据任务获取任务绑定的物料信息
        /// </summary>
        /// <param name="TaskID">任务ID</param>
        /// <param name="sMaterial">物料</param>
        public bool GetTaskMaterial(string TaskID, out Material sMaterial, out EFailCode failcode)
        {
            string strLog = string.Format("TaskMaterialController->GetTaskMaterial:TaskID={0}", TaskID);
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Debug);

            // A null result from GetModel is reported as NoExist with a null material, not as an
            // exception or Error.
            PmsCoreDB.Model.PMS_mid_MaterialBinding sMaterialBinding = DBHost.Instance.MaterialBinding.GetModel(TaskID);
            if (null != sMaterialBinding)
            {
                sMaterial = new Material(sMaterialBinding);
                failcode = EFailCode.Successed;
                return true;
            }
            else
            {
                sMaterial = null;
                failcode = EFailCode.NoExist;
                return false;
            }
        }

        /// <summary>
        /// 重置物料绑定
        /// </summary>
        public bool ResetTaskMaterialBinding(out EFailCode failcode)
        {
            string strLog = string.Format("TaskMaterialController->ResetTaskMaterialBinding:");
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Info);

            // The rows are read before the delete so the log written afterwards can list each
            // removed binding as TaskID->CarrierID:【MaterialID,BatchNumber】; once DeleteAllData
            // has run they would be gone.
            List<PmsCoreDB.Model.PMS_mid_MaterialBinding> list = null;
            try
            {
                list = DBHost.Instance.MaterialBinding.GetModelList("");
            }
            catch
            {
                // A failed read aborts with Error before anything is deleted, so the table is left
                // untouched.
                failcode = EFailCode.Error;
                return false;
            }

            if (DBHost.Instance.MaterialBinding.DeleteAllData())
            {
                // The log text replaces the entry message; with two bindings it becomes this
                // header followed by two CRLF-separated entries.
                strLog = "删除所有物料绑定信息";
                foreach (var item in list)
                {
                    strLog += string.Format("\r\n{0}->{1}:【{2},{3}】", item.TaskID, item.CarrierID, item.MaterialID, item.BatchNumber);
                }
                CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Info);

                failcode = EFailCode.Successed;
                return true;
            }
            else
            {
                failcode = EFailCode.DeleteDBFailed;
                return false;
            }
        }

        /// <summary>
        /// 获取所有物料绑定信息
        /// </summary>
        public bool GetAllTaskMaterial(out List<Material> sMaterialList, out EFailCode failcode)
        {
            string strLog = string.Format("TaskMaterialController->GetAllTaskMaterial:");
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Debug);

            List<PmsCoreDB.Model.PMS_mid_MaterialBinding> list = null;
            try
            {
                list = DBHost.Instance.MaterialBinding.GetModelList("");
            }
            catch
            {
                // Exceptions are folded into a null list so both failure paths share the Error
                // branch below, where sMaterialList is null rather than empty; an empty table
                // still succeeds with an empty list.
                list = null;
            }
            if (null != list)
            {
                sMaterialList = new List<Material>();
                foreach (var item in list)
                {
                    sMaterialList.Add(new Material(item));
                }
                failcode = EFailCode.Successed;
                return true;
            }
            else
            {
                sMaterialList = null;
                failcode = EFailCode.Error;
                return false;
            }
        }

        /// <summary>
        /// 解除任务物料绑定
        /// </summary>
        /// <param name="TaskID">任务ID</param>
        /// <param name="sMaterial">物料指针变量</param>
        public bool UnBindingTaskMaterial(string TaskID, out Material sMaterial, out EFailCode failcode)
        {
            string strLog = string.Format("TaskMaterialController->UnBindingTaskMaterial:TaskID={0}", TaskID);
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Info);

            // Looks the row up first so the caller receives the removed binding as a Material, and
            // so a missing row (NoExist) is told apart from a failed delete (DeleteDBFailed).
            PmsCoreDB.Model.PMS_mid_MaterialBinding sMaterialBinding = DBHost.Instance.MaterialBinding.GetModel(TaskID);
            if (sMaterialBinding != null)
            {
                sMaterial = new Material(sMaterialBinding);
                // On DeleteDBFailed sMaterial is still set to the found binding, so callers must
                // check the return value rather than testing sMaterial for null.
                if (DBHost.Instance.MaterialBinding.Delete(sMaterial.TaskID))
                {
                    failcode = EFailCode.Successed;
                    return true;
                }
                else
                {
                    failcode = EFailCode.DeleteDBFailed;
                    return false;
                }
            }
            else
            {
                failcode = EFailCode.NoExist;
                sMaterial = null;
                return false;
            }
        }
    }
}
