/*
 * Ensures the SQL Server table PMS_mid_MaterialBinding exists, keyed by TaskID and holding
 * carrier, material, batch, time and ten reserved text columns. When the table is absent, the
 * static Exist method builds one T-SQL script in three stages: table creation, column
 * descriptions, then one named default constraint per column. It runs the script with a single
 * ExecuteSql call and returns the result of a second TabExists check. The class keeps no state and
 * cannot be instantiated. Every column is created NOT NULL with no default, and the defaults only
 * exist once the later ALTER statements have run.
 */
using Maticsoft.DBUtility;

namespace PmsCoreDB.DBCheck
{
    public class T_MaterialBinding
    {
        /// <summary>
        /// Private so the class cannot be instantiated; callers use the static Exist method.
        /// </summary>
        private T_MaterialBinding() { }

        /// <summary>
        /// Returns true if the table already exists or exists after the script runs, and false only
        /// if TabExists still fails to find it. An existing table is never compared with this
        /// script, so column or default changes made here only affect databases where the table is
        /// created fresh.
        /// </summary>
        public static bool Exist()
        {
            // When the table is found, none of the script is built or run, so repeated calls cost
            // only one existence check.
            if (DbHelperSQL.TabExists("PMS_mid_MaterialBinding") == false)
            {
                // All statements go into this one string and are sent together, separated by
                // semicolons. Each string.Format call has no arguments, so text is appended
                // unchanged, but a literal brace in any piece would make string.Format throw a
                // FormatException.
                string sqlStr = "";



                // No COLLATE clause is given, so text columns take the database's default
                // collation, and TaskID key comparisons follow it.
                sqlStr += string.Format("CREATE TABLE [dbo].[PMS_mid_MaterialBinding](  ");
                // TaskID is the primary key and the only column that never receives a default
                // below, so every insert must supply it.
                sqlStr += string.Format("[TaskID] [nvarchar](50) NOT NULL,  ");
                // CarrierID gets its default of 0 from a separate constraint further down, not
                // here; the same holds for every column after TaskID.
                sqlStr += string.Format("[CarrierID] [int] NOT NULL,  ");
                sqlStr += string.Format("[MaterialID] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[MaterialName] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[MaterialType] [int] NOT NULL,  ");
                // MaterialNumber's default constraint is named DF_PMS_mid_MaterialBinding_Number,
                // not after the full column name, which matters when looking it up to drop or
                // change it.
                sqlStr += string.Format("[MaterialNumber] [int] NOT NULL,  ");
                sqlStr += string.Format("[MaterialWeight] [int] NOT NULL,  ");
                sqlStr += string.Format("[MaterialLevel] [int] NOT NULL,  ");
                sqlStr += string.Format("[BatchNumber] [nvarchar](50) NOT NULL,  ");
                // UpDateTime and CreateTime are not filled in automatically on write. Their
                // default is the fixed date 1899-01-01, so a row shows real times only if the
                // writer supplies them.
                sqlStr += string.Format("[UpDateTime] [datetime] NOT NULL,");
                sqlStr += string.Format("[CreateTime] [datetime] NOT NULL,");
                sqlStr += string.Format("[Remark] [nvarchar](50) NOT NULL,  ");
                // Reserved1 to Reserved10 are 50-character text slots with no meaning in the
                // schema; each defaults to an empty string.
                sqlStr += string.Format("[Reserved1] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved2] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved3] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved4] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved5] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved6] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved7] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved8] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved9] [nvarchar](50) NOT NULL,  ");
                sqlStr += string.Format("[Reserved10] [nvarchar](50) NOT NULL,  ");
                // Clustered primary key on TaskID, so rows are stored in TaskID order. With
                // IGNORE_DUP_KEY OFF, inserting a TaskID already present fails instead of being
                // dropped quietly, so each task has at most one binding row.
                sqlStr += string.Format("CONSTRAINT [PK_PMS_mid_MaterialBinding] PRIMARY KEY CLUSTERED  ");
                sqlStr += string.Format("(  ");
                sqlStr += string.Format("[TaskID] ASC  ");
                sqlStr += string.Format(") WITH(PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]  ");
                sqlStr += string.Format(") ON [PRIMARY]  ");
                sqlStr += string.Format("; ");


                // Column descriptions come after the CREATE TABLE because they reference the new
                // table. EXEC is needed because these calls are not first in the batch. The named
                // @name, @value and @level parameters identify the column, and the stored text is
                // metadata only.
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name= N'MS_Description', @value= N'任务号' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'TaskID'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'小车ID' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'CarrierID'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'物料编号' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'MaterialID'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'物料名称' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'MaterialName'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'物料类型' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'MaterialType'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'物料数量' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'MaterialNumber'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'物料重量' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'MaterialWeight'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'级别' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'MaterialLevel'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'批次号' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'BatchNumber'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'更新时间' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'UpDateTime'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'创建时间' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'CreateTime'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'备注' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Remark'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留1' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved1'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留2' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved2'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留3' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved3'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留4' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved4'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留5' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved5'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留6' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved6'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留7' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved7'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留8' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved8'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留9' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved9'  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("EXEC sys.sp_addextendedproperty @name = N'MS_Description', @value= N'保留10' , @level0type= N'SCHEMA', @level0name= N'dbo', @level1type= N'TABLE', @level1name= N'PMS_mid_MaterialBinding', @level2type= N'COLUMN', @level2name= N'Reserved10'  ");
                sqlStr += string.Format("; ");



                // Defaults are added here as separately named constraints rather than inline.
                // Until these run, the columns are NOT NULL with no default, so this block must
                // stay in the same script and after the CREATE TABLE. Because the constraints are
                // named, a later change to one of these columns has to drop its DF_ constraint by
                // this name first.
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding] ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_CarrierID]  DEFAULT ((0)) FOR [CarrierID]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                // Text columns default to an empty string and numeric columns to 0. An insert
                // naming only TaskID, for example 'T1', yields CarrierID 0, MaterialID '' and
                // CreateTime 1899-01-01.
                sqlStr += string.Format("        ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_MaterialID]  DEFAULT('') FOR [MaterialID]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("       ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_MaterialName]  DEFAULT('') FOR [MaterialName]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("        ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_MaterialType]  DEFAULT((0)) FOR [MaterialType]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("        ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_Number]  DEFAULT((0)) FOR [MaterialNumber]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("       ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_BatchNumber]  DEFAULT('') FOR [BatchNumber]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("       ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_MaterialWeight]  DEFAULT((0)) FOR [MaterialWeight]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("       ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_MaterialLevel]  DEFAULT((0)) FOR [MaterialLevel]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                // Both time columns share the 1899-01-01 default, so code reading these rows
                // should treat that date as not set.
                sqlStr += string.Format("       ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_UpDateTime]  DEFAULT('1899-01-01') FOR [UpDateTime]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("       ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_CreateTime]  DEFAULT('1899-01-01') FOR [CreateTime]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("        ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_Remark]  DEFAULT('') FOR [Remark]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("        ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_Reserved1]  DEFAULT('') FOR [Reserved1]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("       ADD CONSTRAINT[DF_PMS_mid_MaterialBinding_Reserved2]  DEFAULT('') FOR [Reserved2]  ");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_Reserved3]  DEFAULT('') FOR [Reserved3]");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_Reserved4]  DEFAULT('') FOR [Reserved4]");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_Reserved5]  DEFAULT('') FOR [Reserved5]");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_Reserved6]  DEFAULT('') FOR [Reserved6]");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_Reserved7]  DEFAULT('') FOR [Reserved7]");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_Reserved8]  DEFAULT('') FOR [Reserved8]");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                sqlStr += string.Format("ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_Reserved9]  DEFAULT('') FOR [Reserved9]");
                sqlStr += string.Format("; ");
                sqlStr += string.Format("ALTER TABLE [dbo].[PMS_mid_MaterialBinding]  ");
                // The final statement has no trailing semicolon, which T-SQL accepts at the end of
                // a batch; any statement appended after it needs a separator first.
                sqlStr += string.Format("ADD CONSTRAINT [DF_PMS_mid_MaterialBinding_Reserved10]  DEFAULT('') FOR [Reserved10]");









                // Runs the whole script in one call. Its return value is ignored, and the outcome
                // is judged by the existence check that follows.
                DbHelperSQL.ExecuteSql(sqlStr);
                // This second check decides the return value, so false means the table is still
                // absent after the script ran.
                if (DbHelperSQL.TabExists("PMS_mid_MaterialBinding"))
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
