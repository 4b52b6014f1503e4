/*
 * Ensures the PMS_mid_MidOrderData table exists, creating it when needed. Exist first asks
 * DbHelperSQL whether the table is present. If not, it builds one T-SQL batch that creates the
 * table with a clustered primary key, sets lock escalation and attaches a description to each
 * column. It runs that batch and then checks for the table again. The returned flag comes from
 * that final check, not from the result of the batch call.
 */
using Maticsoft.DBUtility;

namespace PmsCoreDB.DBCheck
{
    /// <summary>
    /// Static-only holder for the existence check; it keeps no state, so each Exist call queries
    /// the database afresh.
    /// </summary>
    public class T_MidOrderData
    {
        /// <summary>
        /// Private constructor so the class cannot be instantiated; Exist is reached only through
        /// the type name.
        /// </summary>
        private T_MidOrderData()
        { }
        #region  Method
        /// <summary>
        /// 判断表是否存在，不存在则创建
        /// </summary>
        public static bool Exist()
        {
            // Stays false unless one of the two existence checks below finds the table.
            bool blnExist = false;
            // Only the table name is checked; an existing table with different columns is accepted
            // as is and never altered.
            bool blnTabExists = DbHelperSQL.TabExists("PMS_mid_MidOrderData");
            if (blnTabExists)
            {
                // Table already present: report true and skip creation, so repeated calls issue no
                // DDL and add no duplicate extended properties.
                blnExist = blnTabExists;
            }
            else
            {
                // The whole script is collected in one string and sent as a single batch, with
                // statements joined by semicolons. string.Format receives no arguments, so each
                // fragment is appended as written; a literal brace added to any fragment would
                // have to be doubled, or Format throws.
                string strSql = "";

                strSql += string.Format(" CREATE TABLE[dbo].[PMS_mid_MidOrderData] ( ");
                // OrderID is the only column without a default, so every insert must supply it; it
                // becomes the clustered primary key below.
                strSql += string.Format(" [OrderID] nvarchar(50) COLLATE Chinese_PRC_CI_AS NOT NULL, ");
                strSql += string.Format(" [Type] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [State] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Schedule] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                // PosQue is 500 characters wide. Its description says it holds the task's point
                // queue separated by commas, and PosQueLength carries the count used to validate
                // it. Nothing in the table ties the two together, so writers must keep them
                // consistent.
                strSql += string.Format(" [PosQue] nvarchar(500) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [PosQueLength] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format(" [CarrierType] int DEFAULT((0)) NOT NULL, ");
                // Priority defaults to 3. Its description gives a range of 0 to 5, but no CHECK
                // constraint enforces it, so out-of-range values are stored unchanged.
                strSql += string.Format(" [Priority] int DEFAULT((3)) NOT NULL, ");
                // All four time columns are NOT NULL and default to 1899-01-01, so a time not yet
                // set reads as that date rather than NULL; readers must test for the date instead
                // of using IS NULL.
                strSql += string.Format(" [CalledTime] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format(" [CreateTime] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format(" [StartTime] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format(" [EndTime] datetime DEFAULT('1899-01-01') NOT NULL, ");
                // Parameter1 to Parameter15 are identical 50-character free-use text fields
                // defaulting to the empty string, per their descriptions below.
                strSql += string.Format(" [Parameter1] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter2] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter3] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter4] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter5] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter6] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter7] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter8] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter9] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter10] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter11] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter12] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter13] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter14] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format(" [Parameter15] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                // Clustered primary key on OrderID with IGNORE_DUP_KEY OFF: inserting an OrderID
                // that already exists raises an error instead of silently dropping the row.
                strSql += string.Format(" CONSTRAINT[PK_PMS_mid_MidOrderData] PRIMARY KEY CLUSTERED([OrderID]) ");
                strSql += string.Format(" WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] ) ");
                strSql += string.Format(" ON [PRIMARY] ");
                // Semicolons separate the statements; the later procedure calls need EXEC because
                // only the first statement of a batch may call a procedure without it.
                strSql += string.Format(";");
                // LOCK_ESCALATION = TABLE lets SQL Server escalate row or page locks on this table
                // straight to a table lock.
                strSql += string.Format("ALTER TABLE[dbo].[PMS_mid_MidOrderData] SET(LOCK_ESCALATION = TABLE)");
                strSql += string.Format(";");
                // Each column's description is stored as an MS_Description extended property
                // through sp_addextendedproperty, one call per column; these are metadata only and
                // do not affect inserts or queries.
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'状态  默认 空字符串','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Type'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'状态 默认值  空字符串','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'State'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'进度','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Schedule'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'任务点位队列，以英文,隔开','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'PosQue'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'点位队列数量，用来做点位数量校验','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'PosQueLength'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'小车类型 默认值0  代表不区分小车类型','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'CarrierType'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'优先级 0-5','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Priority'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'呼叫 请求时间 默认值 1899-01-01','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'CalledTime'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'创建时间 默认值 1899-01-01','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'CreateTime'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'开始时间 默认值 1899-01-01','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'StartTime'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'结束时间 默认值 1899-01-01','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'EndTime'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数1 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter1'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数2 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter2'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数3 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter3'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数4 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter4'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数5 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter5'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数6 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter6'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数7 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter7'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数8 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter8'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数9 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter9'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数10 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter10'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数11 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter11'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数12 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter12'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数13 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter13'");
                strSql += string.Format(";");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数14 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter14'");
                strSql += string.Format(";");
                // A new column needs a definition in the CREATE TABLE list before the CONSTRAINT
                // clause and, if it is documented, its own EXEC appended after a semicolon here.
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数15 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_mid_MidOrderData','COLUMN', N'Parameter15'");

                // The batch result is not inspected; success is judged only by whether the table
                // exists afterwards.
                DbHelperSQL.ExecuteSql(strSql);
                // Re-query by name so the returned flag reflects the database's actual state after
                // the batch.
                if (DbHelperSQL.TabExists("PMS_mid_MidOrderData"))
                {
                    blnExist = true;
                }
                else
                {
                    blnExist = false;
                }
            }
            // True when the table existed before or was created by this call; false when it is
            // still missing after the batch.
            return blnExist;
        }

        #endregion  Method
    }
}
