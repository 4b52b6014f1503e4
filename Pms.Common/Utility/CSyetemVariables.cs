/*
 * Loads reference tables through DBHost into static lookup collections when a CSyetemVariables
 * instance is constructed, then serves them through static properties and getters. Within this
 * class only the constructor fills them, so the static getters return 0 or an empty string until
 * one instance has been built. Warehouse types are replaced on each construction, while the
 * dictionaries are only added to and never cleared. The properties hand out the live collections,
 * so every caller shares the same instances.
 */
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.Common.Share;
using Pms.Common.SystemEnum;
using System;
using System.Collections.Generic;

namespace Pms.Common.Utility
{
    /// <summary>
    /// 该类保存系统所需使用到的公共变量
    /// </summary>
    public class CSyetemVariables
    {
        /// <summary>
        /// Nothing is caught here, so an exception in one load leaves every later load in this
        /// sequence undone.
        /// </summary>
        public CSyetemVariables()
        {
            InitWarehouseType();
            InitStationIDRelated();
            InitBookTemplate();
            InitStepBookTemplate();
            InitBehavior();
        }

        /// <summary>
        /// PMS_bas_Behavior 表内容
        /// </summary>
        private static Dictionary<int, PMS_bas_Behavior> _BehaviorDic = new Dictionary<int, PMS_bas_Behavior>();
        /// <summary>
        /// Behavior 的Key （int）用Behavior
        /// </summary>
        public static Dictionary<int, PMS_bas_Behavior> BehaviorDic
        {
            get
            {
                return _BehaviorDic;
            }
        }
        /// <summary>
        /// Indexes behavior rows by their Behavior value. When a value repeats, or the key is
        /// already present from an earlier construction, the first entry kept wins and later rows
        /// are skipped without notice.
        /// </summary>
        private void InitBehavior()
        {
            List<PMS_bas_Behavior> tempPMS_bas_Behaviorlist = DBHost.Instance.Behavior.GetModelList("");
            foreach (PMS_bas_Behavior temp in tempPMS_bas_Behaviorlist)
            {
                if (!_BehaviorDic.ContainsKey(temp.Behavior))
                {
                    _BehaviorDic.Add(temp.Behavior, temp);
                }
            }
        }

        /// <summary>
        /// pms_bas_warehouseType 表
        /// </summary>
        private static List<PMS_bas_WarehouseType> _WarehouseTypeList = new List<PMS_bas_WarehouseType>();
        /// <summary>
        /// pms_bas_warehouseType 表
        /// </summary>
        public static List<PMS_bas_WarehouseType> WareHouseTypeList
        {
            get { return _WarehouseTypeList; }
        }
        /// <summary>
        /// 初始化warehouse类型，从数据中获取。
        /// </summary>
        private void InitWarehouseType()
        {
            // Assigning a new list means each construction replaces the warehouse types. A list
            // previously taken from WareHouseTypeList keeps the old contents.
            _WarehouseTypeList = DBHost.Instance.WarehouseType.GetModelList("");
        }

        /// <summary>
        /// Returns the StepBookTemplateID of the first warehouse type row whose WarehouseType and
        /// BookTemplateBehavior both match, using exact, case-sensitive string equality. When no
        /// row matches, Find returns null and reading StepBookTemplateID throws; the catch turns
        /// that into an empty string. The same happens before any instance has loaded the list.
        /// </summary>
        public static string GetStepBookTemplateID(string Warehousetype, int TemplateBehavior)
        {
            try
            {
                return _WarehouseTypeList.Find(P => P.WarehouseType == Warehousetype && P.BookTemplateBehavior == TemplateBehavior).StepBookTemplateID;


            }
            catch (Exception)
            {
                return "";
            }

        }

        /// <summary>
        /// PMS_bas_StationIDRelated 表内容, 中间站点表
        /// </summary>
        private static Dictionary<int, PMS_bas_StationIDRelated> _StationIDRelatedDic = new Dictionary<int, PMS_bas_StationIDRelated>();
        /// <summary>
        /// PMS_bas_StationIDRelated 的Key 用StationID
        /// </summary>
        public static Dictionary<int, PMS_bas_StationIDRelated> StationIDRelatedDic
        {
            get
            {
                return _StationIDRelatedDic;
            }
        }
        /// <summary>
        /// 初始化StationIDRelated类型，从数据中获取。
        /// </summary>
        private void InitStationIDRelated()
        {
            // Same first-wins indexing as InitBehavior, keyed by StationID.
            List<PMS_bas_StationIDRelated> tempPMS_bas_StationIDRelatedlist = DBHost.Instance.StationIDRelated.GetModelList("");
            foreach (PMS_bas_StationIDRelated temp in tempPMS_bas_StationIDRelatedlist)
            {
                if (!_StationIDRelatedDic.ContainsKey(temp.StationID))
                {
                    _StationIDRelatedDic.Add(temp.StationID, temp);
                }
            }
        }

        /// <summary>
        /// An unknown StationID returns 0, which callers cannot tell apart from a stored 0. If the
        /// stored value is an int outside 0 to 65535, the unchecked cast wraps it; for example,
        /// 70000 becomes 4464.
        /// </summary>
        public static UInt16 GetMidStation1(int StationID)
        {
            if (_StationIDRelatedDic.ContainsKey(StationID))
            {
                return (UInt16)_StationIDRelatedDic[StationID].RelatedStationID1;

            }
            return 0;

        }
        /// <summary>
        /// Same lookup and cast as GetMidStation1, for RelatedStationID2.
        /// </summary>
        public static UInt16 GetMidStation2(int StationID)
        {
            if (_StationIDRelatedDic.ContainsKey(StationID))
            {
                return (UInt16)_StationIDRelatedDic[StationID].RelatedStationID2;

            }
            return 0;

        }
        /// <summary>
        /// Same lookup and cast as GetMidStation1, for RelatedStationID3.
        /// </summary>
        public static UInt16 GetMidStation3(int StationID)
        {
            if (_StationIDRelatedDic.ContainsKey(StationID))
            {
                return (UInt16)_StationIDRelatedDic[StationID].RelatedStationID3;

            }
            return 0;

        }

        /// <summary>
        /// Same lookup and cast as GetMidStation1, for RelatedVertex1; GetMidVertex2 and
        /// GetMidVertex3 read RelatedVertex2 and RelatedVertex3.
        /// </summary>
        public static UInt16 GetMidVertex1(int StationID)
        {
            if (_StationIDRelatedDic.ContainsKey(StationID))
            {
                return (UInt16)_StationIDRelatedDic[StationID].RelatedVertex1;

            }
            return 0;

        }
        public static UInt16 GetMidVertex2(int StationID)
        {
            if (_StationIDRelatedDic.ContainsKey(StationID))
            {
                return (UInt16)_StationIDRelatedDic[StationID].RelatedVertex2;

            }
            return 0;

        }
        public static UInt16 GetMidVertex3(int StationID)
        {
            if (_StationIDRelatedDic.ContainsKey(StationID))
            {
                return (UInt16)_StationIDRelatedDic[StationID].RelatedVertex3;

            }
            return 0;

        }


        /// <summary>
        /// TaskTemplateBook 与 bookTemplate 表
        /// </summary>
        private static Dictionary<string, CTaskBookTemplate> _TaskBookTemplateDic = new Dictionary<string, CTaskBookTemplate>();
        /// <summary>
        /// TaskTemplateBook 的Key （TemplateID）用TemplateID
        /// </summary>
        public static Dictionary<string, CTaskBookTemplate> TaskBookTemplateDic
        {
            get
            {
                return _TaskBookTemplateDic;
            }
        }
        /// <summary>
        /// 初始化BookTemplate类型，从数据中获取。
        /// </summary>
        private void InitBookTemplate()
        {
            // Builds one CTaskBookTemplate per ID, filling it with a separate call per ID, so N
            // IDs mean N+1 calls into DBHost.
            List<string> idlist = DBHost.Instance.BookTemplate.GetTemplateID();

            foreach (string id in idlist)
            {
                CTaskBookTemplate taskTemplate = new CTaskBookTemplate();

                taskTemplate.BookTemplateList = DBHost.Instance.BookTemplate.GetTaskTemplatebyTemplateID(id);

                // Add throws ArgumentException when the ID is already a key. That happens if
                // GetTemplateID repeats an ID, or if an earlier construction already filled this
                // static dictionary. The exception then skips InitStepBookTemplate and
                // InitBehavior.
                _TaskBookTemplateDic.Add(id, taskTemplate);
            }
        }



        /// <summary>
        /// StepBookTemplate 与stepBookTEmplate 表， 任务的ID为key
        /// </summary>
        private static Dictionary<string, CStepBookTemplate> _StepBookTemplateDic = new Dictionary<string, CStepBookTemplate>();
        /// <summary>
        /// StepBookTemplate 的Key （TemplateID）用TemplateID
        /// </summary>
        public static Dictionary<string, CStepBookTemplate> StepBookTemplateDic
        {
            get
            {
                return _StepBookTemplateDic;
            }
        }
        /// <summary>
        /// 初始化StepBookTemplate类型，从数据中获取。
        /// </summary>
        private void InitStepBookTemplate()
        {
            List<string> idlist = DBHost.Instance.StepBookTemplate.GetTemplateID();
            foreach (string id in idlist)
            {
                CStepBookTemplate stepBookTemplate = new CStepBookTemplate();
                stepBookTemplate.StepBookTemplateList = DBHost.Instance.StepBookTemplate.GetTemplateListByTemplateID(id);

                // As in InitBookTemplate, Add throws on an ID already present instead of skipping
                // it as InitBehavior does, and InitBehavior then does not run.
                _StepBookTemplateDic.Add(id, stepBookTemplate);
            }
        }

    }

    /// <summary>
    /// 去新任务书模板表，取业务书模板。业务模板ID作为Key
    /// </summary>
    public class CTaskBookTemplate
    {
        /// <summary>
        /// Holds the rows returned for one book template ID; the ID itself is the dictionary key,
        /// not part of this object.
        /// </summary>
        public List<PmsCoreDB.Model.PMS_bas_BookTemplate> BookTemplateList = new List<PMS_bas_BookTemplate>();
    }

    /// <summary>
    /// 步骤书模板表，取步骤书模板。步骤书模板ID作为Key
    /// </summary>
    public class CStepBookTemplate
    {
        /// <summary>
        /// Holds the rows returned for one step book template ID; the ID itself is the dictionary
        /// key.
        /// </summary>
        public List<PMS_bas_StepBookTemplate> StepBookTemplateList = new List<PMS_bas_StepBookTemplate>();
    }

   
}
