/*
 * Form that shows the menu level table in a grid, lets the user edit it and saves it back through
 * B_Config, then tells listeners through FinishModified. The table loads when the form loads and
 * again after each save, and errors from loading or saving are shown in a message box.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    public partial class frm_FactoryConfigSub : Form
    {
        /// <summary>
        /// 参数修改完成委托
        /// </summary>
        public delegate void ParamEventArgs();
        /// <summary>
        /// 参数修改完成委托
        /// </summary>
        public event ParamEventArgs FinishModified;

        public frm_FactoryConfigSub()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Grid's data source, replaced on every load, so the edits handed to SaveMenuLevels live
        /// in this instance.
        /// </summary>
        DataTable dtMenuLevels = new DataTable();
        private void frm_FactoryConfigSub_Load(object sender, EventArgs e)
        {
            LoadMenuLevels();
        }

        private void LoadMenuLevels()
        {
            try
            {
                AutoScale.BLL.AWS.B_Config BLL = new AutoScale.BLL.AWS.B_Config();
                dtMenuLevels = BLL.GetMenuLevels(true);
                // With column generation off, only the designer's columns appear, each bound to a
                // table column through its DataPropertyName.
                dgvMenuLevel.AutoGenerateColumns = false;
                dgvMenuLevel.DataSource = dtMenuLevels;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void tsmiSave2_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits the cell still being edited, so the last edit reaches the table
                // before saving.
                this.Validate();
                AutoScale.BLL.AWS.B_Config BLL = new AutoScale.BLL.AWS.B_Config();
                BLL.SaveMenuLevels(dtMenuLevels,dgvMenuLevel);
                // LoadMenuLevels catches its own errors, so FinishModified still fires after a
                // successful save even if the reload fails.
                LoadMenuLevels();
                if (FinishModified != null)
                    FinishModified();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Handling DataError shows the exception message in place of the grid's default error
        /// dialog.
        /// </summary>
        private void dgvMenuLevel_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }
    }
}
