/*
 * Reads and writes system configuration: menu permission levels go to and from the MenuLevels
 * table through DbHelper, and device parameter sets are kept as XML files under the program
 * directory. SaveToXmL writes an archive only once, UpdateXml overwrites it from a grid, and
 * ReadXmlTodgv or ReadDefaultsXmlTodgv copy saved or default values back into a grid. Values are
 * read back by matching the ClientHandle text of each grid row to an XML row and copying only its
 * Value, so grid rows with no match keep their current value. ReadTable and WriteTable keep each
 * file to one table named Parameter, with its schema.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 系统配置：菜单权限等级（MenuLevels 表）；设备参数存档与默认值为程序目录下的 XML 文件
    /// （ParameterXml\名称.xml 与 ParameterXml\Defaults\名称.xml，行以 ClientHandle 对应）
    /// </summary>
    public class B_Config
    {
        /// <summary>
        /// 默认参数（波特率、校验方式、停止位等）：程序目录下 DefaultParameter.xml，无文件时为空表
        /// </summary>
        public DataTable GetDefaultParameter()
        {
            // A missing file gives an empty DataTable with no columns, not an exception.
            return ReadTable(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultParameter.xml"));
        }

        /// <summary>
        /// 菜单权限等级：MenuName、MenuHeader、LevelID；withId 为 true 时含 id（编辑保存用）
        /// </summary>
        public DataTable GetMenuLevels(bool withId = false)
        {
            // The id column is the one the adapter in SaveMenuLevels selects, so a table meant to
            // be saved back should be loaded with withId set to true.
            return DbHelper.Query("SELECT " + (withId ? "id, " : "") + "MenuName, MenuHeader, LevelID FROM MenuLevels ORDER BY id").Tables[0];
        }

        /// <summary>
        /// 保存表格中编辑的菜单权限等级（新增、修改、删除的行）
        /// </summary>
        public void SaveMenuLevels(DataTable dt, DataGridView dgv)
        {
            // Pushes the cell being edited, and then the current row, into the bound DataTable;
            // without these two calls the last typed value would not be in dt and would not be
            // saved.
            dgv.EndEdit();
            dgv.BindingContext[dgv.DataSource].EndCurrentEdit();
            using (MySqlConnection conn = DbHelper.Open())
            using (MySqlDataAdapter da = new MySqlDataAdapter("SELECT id, MenuName, MenuHeader, LevelID FROM MenuLevels", conn))
            using (MySqlCommandBuilder cb = new MySqlCommandBuilder(da))
            {
                // Update acts on each row's RowState: Added rows become INSERT, Modified become
                // UPDATE and Deleted become DELETE, using commands the command builder derives
                // from the SELECT above.
                da.Update(dt);
            }
        }

        /// <summary>
        /// 建立参数存档（已有存档时保留原存档）
        /// </summary>
        /// <param name="name">参数组名称</param>
        /// <param name="dt">参数表</param>
        /// <param name="caption">参数组显示名称</param>
        public void SaveToXmL(string name, DataTable dt, string caption)
        {
            // An existing archive is kept, so a second call with other data leaves the first
            // archive unchanged.
            if (File.Exists(ArchivePath(name)))
                return;
            // A copy is written so that setting the Caption property here and the table name in
            // WriteTable leaves the caller's table as it was.
            DataTable table = dt.Copy();
            table.ExtendedProperties["Caption"] = caption;
            WriteTable(table, ArchivePath(name));
        }

        /// <summary>
        /// 以表格中的参数更新存档
        /// </summary>
        public void UpdateXml(string name, DataGridView dgv)
        {
            // Rebuilds the table from what is shown in the grid; every column is added as text,
            // with no type.
            DataTable table = new DataTable();
            foreach (DataGridViewColumn col in dgv.Columns)
                table.Columns.Add(string.IsNullOrEmpty(col.DataPropertyName) ? col.Name : col.DataPropertyName);
            // The empty new-row placeholder is skipped, and cell values are added in column order.
            foreach (DataGridViewRow row in dgv.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow))
                table.Rows.Add(row.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray());
            WriteTable(table, ArchivePath(name));
        }

        /// <summary>
        /// 以表格中的参数更新存档（螺杆参数）
        /// </summary>
        public void UpdateXmls(string name, DataGridView dgv)
        {
            UpdateXml(name, dgv);
        }

        /// <summary>
        /// 存档中的参数值读回表格
        /// </summary>
        public void ReadXmlTodgv(string name, DataGridView dgv)
        {
            // The key column is found by its DataPropertyName "ClientHandle"; ColumnIndex throws
            // if the grid has no such column.
            FillGrid(ReadTable(ArchivePath(name)), dgv, ColumnIndex(dgv, "ClientHandle"));
        }

        /// <summary>
        /// 存档中的参数值读回表格（螺杆参数）
        /// </summary>
        public void ReadXmlTodgvs(string name, DataGridView dgv)
        {
            ReadXmlTodgv(name, dgv);
        }

        /// <summary>
        /// 默认值读入表格
        /// </summary>
        /// <param name="keyColumn">表格中 ClientHandle 所在列</param>
        public void ReadDefaultsXmlTodgv(string name, DataGridView dgv, int keyColumn)
        {
            // Defaults are read from the Defaults subfolder, and here the caller gives the key
            // column by index.
            FillGrid(ReadTable(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ParameterXml", "Defaults", name + ".xml")), dgv, keyColumn);
        }

        private static string ArchivePath(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ParameterXml", name + ".xml");
        }

        private static int ColumnIndex(DataGridView dgv, string propertyName)
        {
            // First throws InvalidOperationException when no column is bound to the property.
            return dgv.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName == propertyName).Index;
        }

        /// <summary>
        /// 表格各行按 keyColumn 列的 ClientHandle 取 XML 中同一 ClientHandle 的 Value
        /// </summary>
        private static void FillGrid(DataTable table, DataGridView dgv, int keyColumn)
        {
            // The grid must have a column bound to "Value"; this is the only column written.
            int valueColumn = ColumnIndex(dgv, "Value");
            foreach (DataGridViewRow row in dgv.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow))
            {
                // Both sides are compared as text, so a null key cell becomes "" through
                // Convert.ToString; with duplicate ClientHandle values in the file, the first row
                // wins.
                DataRow dr = table.Rows.Cast<DataRow>().FirstOrDefault(r => r["ClientHandle"].ToString() == Convert.ToString(row.Cells[keyColumn].Value));
                // Grid rows with no matching ClientHandle in the file are left unchanged.
                if (dr != null)
                    row.Cells[valueColumn].Value = dr["Value"];
            }
        }

        private static DataTable ReadTable(string path)
        {
            DataSet ds = new DataSet();
            if (File.Exists(path))
                ds.ReadXml(path);
            // A missing file or a file with no table gives an empty table, so FillGrid then finds
            // no match for any row.
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        private static void WriteTable(DataTable table, string path)
        {
            // Creates ParameterXml, or ParameterXml\Defaults, if it does not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            table.TableName = "Parameter";
            // Writing the schema with the data lets ReadTable restore the column types instead of
            // inferring them.
            table.WriteXml(path, XmlWriteMode.WriteSchema);
        }
    }
}
