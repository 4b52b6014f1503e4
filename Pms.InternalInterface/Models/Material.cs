/*
 * Edits a PMS_mid_MaterialBinding row through settable properties and saves it as an
 * insert-or-update keyed by TaskID. Public code can create an empty binding and fill it in, while
 * the internal constructor wraps an existing row. The internal UpdateToDB is the only save path,
 * and it reports its outcome through an EFailCode.
 */
using Pms.InternalInterface.Enums;
using PmsCoreDB;
using PmsCoreDB.Model;
using System;

namespace Pms.InternalInterface.Models
{
    /// <summary>
    /// 任务物料绑定
    /// </summary>
    public class Material
    {
        private PMS_mid_MaterialBinding BaseMaterial;

        public string TaskID
        {
            set { BaseMaterial.TaskID = value; }
            get { return BaseMaterial.TaskID; }
        }
        public string BatchNumber
        {
            set { BaseMaterial.BatchNumber = value; }
            get { return BaseMaterial.BatchNumber; }
        }
        public string Reserved1
        {
            set { BaseMaterial.Reserved1 = value; }
            get { return BaseMaterial.Reserved1; }
        }
        public string Reserved2
        {
            set { BaseMaterial.Reserved2 = value; }
            get { return BaseMaterial.Reserved2; }
        }
        public string Reserved3
        {
            set { BaseMaterial.Reserved3 = value; }
            get { return BaseMaterial.Reserved3; }
        }
        public string Reserved4
        {
            set { BaseMaterial.Reserved4 = value; }
            get { return BaseMaterial.Reserved4; }
        }
        public string Reserved5
        {
            set { BaseMaterial.Reserved5 = value; }
            get { return BaseMaterial.Reserved5; }
        }
        public string Reserved6
        {
            set { BaseMaterial.Reserved6 = value; }
            get { return BaseMaterial.Reserved6; }
        }

        internal Material(PMS_mid_MaterialBinding sMaterialBinding)
        {
            BaseMaterial = sMaterialBinding;
        }

        public Material()
        {
            BaseMaterial = new PMS_mid_MaterialBinding();
        }

        internal bool UpdateToDB(out EFailCode failcode)
        {
            // TaskID is the key, so a null or empty value is rejected before any database access.
            if (TaskID == null || TaskID == "")
            {
                failcode = EFailCode.Error;
                return false;
            }

            // UpDateTime is stamped on both insert and update; CreateTime is set only when the row
            // is new.
            BaseMaterial.UpDateTime = DateTime.Now;
            // For example, a TaskID "T1" that is not yet stored goes to Add and returns Successed
            // if the insert works. If "T1" is already stored, it goes to Update instead.
            if (!DBHost.Instance.MaterialBinding.Exists(TaskID))
            {
                BaseMaterial.CreateTime = DateTime.Now;
                if (!DBHost.Instance.MaterialBinding.Add(BaseMaterial))
                {
                    failcode = EFailCode.AddDBFailed;
                    return false;
                }
            }
            else if (!DBHost.Instance.MaterialBinding.Update(BaseMaterial))
            {
                failcode = EFailCode.UpDataDBFailed;
                return false;
            }
            failcode = EFailCode.Successed;
            return true;
        }

        public override string ToString()
        {
            // Lists every field with its name, such as "TaskID=T1,BatchNumber=B9,...". A null
            // value prints as empty text.
            return string.Format("TaskID={0},BatchNumber={1},Reserved1={2},Reserved2={3},Reserved3={4},Reserved4={5},Reserved5={6},Reserved6={7}",
                TaskID, BatchNumber, Reserved1, Reserved2, Reserved3, Reserved4, Reserved5, Reserved6);
        }
    }
}
