/*
 * Edits the program's appSettings in a grid. The constructor copies every key and value from the
 * exe's configuration into rows, with the key column read-only. Save writes each row's value back
 * under its key, saves only the modified sections, reloads appSettings and closes the window.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// 程序配置：编辑程序配置文件的 appSettings，保存后写回文件
    /// </summary>
    public class AppConfig : Form
    {
        /// <summary>
        /// One configuration object both fills the grid and is saved, so the rows and the saved
        /// settings refer to the same entries.
        /// </summary>
        private readonly Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        private readonly DataGridView dgvSettings = new DataGridView() { Dock = DockStyle.Fill, AllowUserToAddRows = false };
        private readonly Button btnSave = new Button() { Text = "保存", Dock = DockStyle.Bottom };

        public AppConfig()
        {
            Text = "程序配置";
            dgvSettings.Columns.Add("Key", "设置项");
            dgvSettings.Columns.Add("Value", "设置值");
            // The key is read-only because saving looks each row up by the key in its first cell.
            dgvSettings.Columns[0].ReadOnly = true;
            foreach (KeyValueConfigurationElement setting in config.AppSettings.Settings)
            {
                dgvSettings.Rows.Add(setting.Key, setting.Value);
            }
            btnSave.Click += btnSave_Click;
            Controls.Add(dgvSettings);
            Controls.Add(btnSave);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvSettings.Rows)
            {
                // Convert.ToString turns a cleared cell (null) into an empty string.
                config.AppSettings.Settings[row.Cells[0].Value.ToString()].Value = Convert.ToString(row.Cells[1].Value);
            }
            config.Save(ConfigurationSaveMode.Modified);
            // Without this refresh, later ConfigurationManager.AppSettings reads in this process
            // would still return the cached values.
            ConfigurationManager.RefreshSection("appSettings");
            Close();
        }
    }
}
