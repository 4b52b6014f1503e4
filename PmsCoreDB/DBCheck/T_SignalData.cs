/*
 * Ensures the PMS_mid_SignalData table exists, creating it when absent. Exist asks DbHelperSQL
 * whether the table is present. If not, it builds one T-SQL batch that creates a row of nine
 * signal state/time pairs identified by TaskID, sets lock escalation and attaches a description to
 * every column. It runs that batch, then checks for the table again. The returned flag comes from
 * that second check.
 */
using Maticsoft.DBUtility;

namespace PmsCoreDB.DBCheck
{
    /// <summary>
    /// Stateless static holder; each Exist call asks the database directly.
    /// </summary>
    public class T_SignalData
    {
        /// <summary>
        /// Private constructor so no instances are created; callers use T_SignalData.Exist.
        /// </summary>
        private T_SignalData()
        { }
        #region  Method
        /// <summary>
        /// 判断表是否存在，不存在则创建
        /// </summary>
        public static bool Exist()
        {
            // Remains false unless a table check below finds PMS_mid_SignalData.
            bool blnExist = false;
            // Matches on the table name only, so an existing table with a different layout passes
            // unchanged.
            bool blnTabExists = DbHelperSQL.TabExists("PMS_mid_SignalData");
            if (blnTabExists)
            {
                // Existing table: return true without running any DDL, so repeated calls add no
                // duplicate extended properties.
                blnExist = blnTabExists;
            }
            else
            {
                // Fragments are joined into one batch string. string.Format is called without
                // arguments, so a literal brace in a fragment would need doubling, or Format
                // throws.
                string strSql = "";
                // Unlike PMS_mid_MidOrderData, this table gets no primary key or unique
                // constraint, so the database itself will accept several rows with the same
                // TaskID.
                strSql += string.Format("CREATE TABLE [dbo].[PMS_mid_SignalData] ( ");
                // TaskID is the only column without a default, so every insert must supply it.
                strSql += string.Format("[TaskID] nvarchar(50) COLLATE Chinese_PRC_CI_AS NOT NULL, ");
                // Nine numbered SignalState/SignalTime pairs follow, with states defaulting to 0.
                // By the descriptions below, the state codes are 0 not needed, 1 not sent, 2 sent,
                // 3 sent successfully and 9 send failed. No CHECK constraint limits the column to
                // those values.
                strSql += string.Format("[SignalState1] int DEFAULT((0)) NOT NULL, ");
                // NOT NULL with a 1899-01-01 default, so an unset signal time reads as that date
                // and must be tested for by value, not with IS NULL.
                strSql += string.Format("[SignalTime1] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[SignalState2] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format("[SignalTime2] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[SignalState3] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format("[SignalTime3] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[SignalState4] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format("[SignalTime4] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[SignalState5] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format("[SignalTime5] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[SignalState6] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format("[SignalTime6] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[SignalState7] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format("[SignalTime7] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[SignalState8] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format("[SignalTime8] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[SignalState9] int DEFAULT((0)) NOT NULL, ");
                strSql += string.Format("[SignalTime9] datetime DEFAULT('1899-01-01') NOT NULL, ");
                strSql += string.Format("[CreateTime] datetime DEFAULT('1899-01-01') NOT NULL, ");
                // Remark and Reserved1 to Reserved3 are 50-character text fields defaulting to the
                // empty string; the descriptions mark the Reserved fields as kept for later use.
                strSql += string.Format("[Remark] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format("[Reserved1] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                strSql += string.Format("[Reserved2] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");
                // The last column has no trailing comma because the closing parenthesis follows
                // directly; a new column appended after it must add one here.
                strSql += string.Format("[Reserved3] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL ");
                strSql += string.Format(")   ");
                strSql += string.Format("ON [PRIMARY] ");
                strSql += string.Format("; ");
                // With LOCK_ESCALATION = TABLE, row or page locks taken on this table escalate
                // directly to a lock on the whole table.
                strSql += string.Format("ALTER TABLE [dbo].[PMS_mid_SignalData] SET(LOCK_ESCALATION = TABLE) ");
                // Statements are split by semicolons; each procedure call uses EXEC because only a
                // batch's first statement may omit it.
                strSql += string.Format("; ");
                // Column descriptions are written as MS_Description extended properties, metadata
                // only, with one sp_addextendedproperty call per column.
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'任务ID 唯一标识', 'SCHEMA', N'dbo', 'TABLE', N'PMS_mid_SignalData','COLUMN', N'TaskID' ");
                strSql += string.Format("; ");
                // Each of these calls is split over two appends: the column name arrives in the
                // next fragment, so the pair must be kept together or the call lacks its target
                // column.
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState1' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime1' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState2' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime2' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState3' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime3' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState4' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime4' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState5' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime5' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState6' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime6' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState7' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime7' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState8' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime8' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号状态 0：不需要 1：未发送  2 ：已发送  3： 发送成功 9：发送失败','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalState9' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'信号时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData','COLUMN'");
                strSql += string.Format("   , N'SignalTime9' ");
                strSql += string.Format("; ");
                // Here the split falls before 'COLUMN' instead, again leaving one call spread
                // across two fragments.
                strSql += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'添加时间','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData', ");
                strSql += string.Format("'COLUMN', N'CreateTime' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty'MS_Description', N'备注','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData', ");
                strSql += string.Format("'COLUMN', N'Remark' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty'MS_Description', N'保留字段，以后备用','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData', ");
                strSql += string.Format("'COLUMN', N'Reserved1' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty'MS_Description', N'保留字段，以后备用','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData', ");
                strSql += string.Format("'COLUMN', N'Reserved2' ");
                strSql += string.Format("; ");
                strSql += string.Format("EXEC sp_addextendedproperty'MS_Description', N'保留字段，以后备用','SCHEMA', N'dbo','TABLE', N'PMS_mid_SignalData', ");
                strSql += string.Format("'COLUMN', N'Reserved3' ");
                // Runs the whole batch in one call; its return value is ignored, and creation is
                // judged by the check that follows.
                DbHelperSQL.ExecuteSql(strSql);
                // Re-query by name so the result reflects whether the table is actually present
                // after the batch.
                if (DbHelperSQL.TabExists("PMS_mid_SignalData"))
                {
                    blnExist = true;
                }
                else
                {
                    blnExist = false;
                }
            }
            // True if the table was already there or now exists; false if it is still missing.
            return blnExist;
        }

        #endregion Method
    }
}
