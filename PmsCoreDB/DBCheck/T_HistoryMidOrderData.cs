/*
 * Makes sure the SQL Server table PMS_his_HistoryMidOrderData exists, creating it when it is
 * missing. The static Exist method asks DbHelperSQL.TabExists for the table. If it is absent, the
 * method joins one T-SQL script into a single string and runs it with ExecuteSql. The script holds
 * the CREATE TABLE, a lock-escalation setting and one column description per column. Exist then
 * asks TabExists again and returns that answer. The class holds no state and cannot be
 * instantiated, so once the table is there, each call only runs the existence check.
 */
using Maticsoft.DBUtility;
using System;

namespace PmsCoreDB.DBCheck
{
    public class T_HistoryMidOrderData
    {
        /// <summary>
        /// Private so no instance can be created; the class is reached only through its static
        /// Exist method.
        /// </summary>
        private T_HistoryMidOrderData() { }

        /// <summary>
        /// Returns true when the table is present, whether it already existed or was just created,
        /// and false only when TabExists still reports it missing after ExecuteSql. An existing
        /// table is accepted as it is and its columns are not compared with this script, so schema
        /// changes made here only reach databases where the table does not yet exist.
        /// </summary>
        public static bool Exist()
        {
            // The whole creation path is skipped when the table is found, so repeated calls never
            // re-run CREATE TABLE against an existing table.
            if (DbHelperSQL.TabExists("PMS_his_HistoryMidOrderData") == false)
            {
                // The script is built as one string and sent in a single ExecuteSql call, with
                // semicolons separating the statements.
                string sqlStr = "";



                // string.Format is called with no arguments, so each piece is appended unchanged;
                // a brace added to any of these literals would be read as a placeholder and make
                // string.Format throw a FormatException.
                sqlStr += string.Format(" CREATE TABLE[dbo].[PMS_his_HistoryMidOrderData] ( ");
                // OrderID is the only column with no default, so every insert must supply it.
                // Chinese_PRC_CI_AS is case-insensitive, so 'ab' and 'AB' count as the same key
                // under the primary key below.
                sqlStr += string.Format(" [OrderID] nvarchar(50) COLLATE Chinese_PRC_CI_AS NOT NULL, ");   //编号
                sqlStr += string.Format(" [Type] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //任务类型。默认 空字符串
                sqlStr += string.Format(" [State] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //任务状态。默认值  空字符串
                sqlStr += string.Format(" [Schedule] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //进度
                // PosQue holds point names separated by English commas. PosQueLength is meant to
                // hold their count, so 'A,B,C' pairs with 3, but nothing in the table ties the two
                // together and writers must keep them in step.
                sqlStr += string.Format(" [PosQue] nvarchar(500) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //任务点位队列，以英文,隔开
                sqlStr += string.Format(" [PosQueLength] int DEFAULT((0)) NOT NULL, ");  //点位队列数量，用来做点位数量校验
                sqlStr += string.Format(" [CarrierType] int DEFAULT((0)) NOT NULL, ");  //小车类型，默认值0  代表不区分小车类型
                // The 0-5 range is stated only in comments and no CHECK constraint enforces it;
                // rows inserted without a priority get 3.
                sqlStr += string.Format(" [Priority] int DEFAULT((3)) NOT NULL, ");  //优先级  0-5
                // All four datetime columns default to 1899-01-01, which stands for a time not yet
                // recorded; readers should treat that date as empty rather than as a real time.
                sqlStr += string.Format(" [CalledTime] datetime DEFAULT('1899-01-01') NOT NULL, ");  //默认值 呼叫请求时间 1899-01-01
                sqlStr += string.Format(" [CreateTime] datetime DEFAULT('1899-01-01') NOT NULL, ");  //默认值 创建时间 1899-01-01
                sqlStr += string.Format(" [StartTime] datetime DEFAULT('1899-01-01') NOT NULL, ");  //默认值 开始时间 1899-01-01
                sqlStr += string.Format(" [EndTime] datetime DEFAULT('1899-01-01') NOT NULL, ");  //默认值 结束时间 1899-01-01
                // Parameter1 to Parameter15 are free-form 50-character slots that default to an
                // empty string; the schema gives them no meaning.
                sqlStr += string.Format(" [Parameter1] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter2] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter3] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter4] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter5] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter6] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter7] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter8] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter9] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter10] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter11] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter12] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter13] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter14] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用
                sqlStr += string.Format(" [Parameter15] nvarchar(50) COLLATE Chinese_PRC_CI_AS DEFAULT '' NOT NULL, ");  //自定义使用

                // Clustered primary key on OrderID, so rows are stored in OrderID order. With
                // IGNORE_DUP_KEY OFF, inserting an OrderID that already exists fails rather than
                // being silently skipped.
                sqlStr += string.Format(" CONSTRAINT[PK_PMS_his_HistoryMidOrderData] PRIMARY KEY CLUSTERED([OrderID]) ");
                sqlStr += string.Format(" WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] ) ");
                sqlStr += string.Format(" ON [PRIMARY] ");
                sqlStr += string.Format(";");
                // Must follow the CREATE TABLE in the same script because it references the new
                // table. LOCK_ESCALATION = TABLE lets SQL Server escalate many row or page locks
                // into one table lock.
                sqlStr += string.Format("ALTER TABLE[dbo].[PMS_his_HistoryMidOrderData] SET(LOCK_ESCALATION = TABLE)");
                sqlStr += string.Format(";");

                // EXEC is required because these procedure calls are not the first statement of
                // the batch. Each call attaches an MS_Description extended property to one column;
                // the text is metadata only and does not change how the column behaves.
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'状态  默认 空字符串','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Type'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'状态 默认值  空字符串','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'State'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'进度','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Schedule'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'任务点位队列，以英文,隔开','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'PosQue'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'点位队列数量，用来做点位数量校验','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'PosQueLength'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'小车类型 默认值0  代表不区分小车类型','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'CarrierType'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'优先级 0-5','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Priority'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'呼叫 请求时间 默认值 1899-01-01','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'CalledTime'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'创建时间 默认值 1899-01-01','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'CreateTime'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'开始时间 默认值 1899-01-01','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'StartTime'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'结束时间 默认值 1899-01-01','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'EndTime'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数1 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter1'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数2 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter2'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数3 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter3'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数4 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter4'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数5 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter5'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数6 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter6'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数7 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter7'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数8 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter8'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数9 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter9'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数10 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter10'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数11 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter11'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数12 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter12'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数13 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter13'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数14 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter14'");
                sqlStr += string.Format(";");
                sqlStr += string.Format("EXEC sp_addextendedproperty 'MS_Description', N'参数15 自定义使用','SCHEMA', N'dbo','TABLE', N'PMS_his_HistoryMidOrderData','COLUMN', N'Parameter15'");
                // Runs the combined script. Its return value is not used; success is judged by the
                // second existence check instead.
                DbHelperSQL.ExecuteSql(sqlStr);
                // This second check becomes the method's result, so a script that did not leave
                // the table in place is reported as false.
                if (DbHelperSQL.TabExists("PMS_his_HistoryMidOrderData"))
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return true;


        }
    }
}
