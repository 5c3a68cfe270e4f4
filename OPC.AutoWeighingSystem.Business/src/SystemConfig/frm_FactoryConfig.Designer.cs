namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    partial class frm_FactoryConfig
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dgvConfig = new System.Windows.Forms.DataGridView();
            this.cms1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.dgvAC = new System.Windows.Forms.DataGridView();
            this.IONameB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueB = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tabHighLowMixer = new System.Windows.Forms.TabPage();
            this.dgvHLMixerConfig = new System.Windows.Forms.DataGridView();
            this.ItemNameC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueC = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.cms3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave2 = new System.Windows.Forms.ToolStripMenuItem();
            this.IOName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.btnAppConfig = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfig)).BeginInit();
            this.cms1.SuspendLayout();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAC)).BeginInit();
            this.tabHighLowMixer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHLMixerConfig)).BeginInit();
            this.cms3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabHighLowMixer);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(535, 349);
            this.tabControl1.TabIndex = 4;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dgvConfig);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(527, 323);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "设备出厂配置";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dgvConfig
            // 
            this.dgvConfig.AllowUserToAddRows = false;
            this.dgvConfig.AllowUserToDeleteRows = false;
            this.dgvConfig.AllowUserToResizeRows = false;
            this.dgvConfig.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvConfig.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConfig.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IOName,
            this.ClientHandle,
            this.IOValue});
            this.dgvConfig.ContextMenuStrip = this.cms1;
            this.dgvConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvConfig.Location = new System.Drawing.Point(3, 3);
            this.dgvConfig.Name = "dgvConfig";
            this.dgvConfig.RowHeadersVisible = false;
            this.dgvConfig.RowTemplate.Height = 23;
            this.dgvConfig.Size = new System.Drawing.Size(521, 317);
            this.dgvConfig.TabIndex = 2;
            // 
            // cms1
            // 
            this.cms1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cms1.Name = "cms1";
            this.cms1.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.dgvAC);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(527, 323);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "密炼机配置";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // dgvAC
            // 
            this.dgvAC.AllowUserToAddRows = false;
            this.dgvAC.AllowUserToDeleteRows = false;
            this.dgvAC.AllowUserToResizeRows = false;
            this.dgvAC.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAC.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAC.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvAC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAC.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameB,
            this.ClientHandleB,
            this.IOValueB});
            this.dgvAC.ContextMenuStrip = this.cms1;
            this.dgvAC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvAC.Location = new System.Drawing.Point(3, 3);
            this.dgvAC.Name = "dgvAC";
            this.dgvAC.RowHeadersVisible = false;
            this.dgvAC.RowTemplate.Height = 23;
            this.dgvAC.Size = new System.Drawing.Size(521, 317);
            this.dgvAC.TabIndex = 3;
            // 
            // IONameB
            // 
            this.IONameB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IONameB.DataPropertyName = "ItemName";
            this.IONameB.Frozen = true;
            this.IONameB.HeaderText = "设置项";
            this.IONameB.Name = "IONameB";
            this.IONameB.ReadOnly = true;
            this.IONameB.Width = 370;
            // 
            // ClientHandleB
            // 
            this.ClientHandleB.DataPropertyName = "ClientHandle";
            this.ClientHandleB.HeaderText = "ClientHandle";
            this.ClientHandleB.Name = "ClientHandleB";
            this.ClientHandleB.ReadOnly = true;
            this.ClientHandleB.Visible = false;
            // 
            // IOValueB
            // 
            this.IOValueB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueB.DataPropertyName = "Value";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle3.NullValue = false;
            this.IOValueB.DefaultCellStyle = dataGridViewCellStyle3;
            this.IOValueB.HeaderText = "设置值";
            this.IOValueB.Name = "IOValueB";
            this.IOValueB.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValueB.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // tabHighLowMixer
            // 
            this.tabHighLowMixer.Controls.Add(this.dgvHLMixerConfig);
            this.tabHighLowMixer.Location = new System.Drawing.Point(4, 22);
            this.tabHighLowMixer.Name = "tabHighLowMixer";
            this.tabHighLowMixer.Size = new System.Drawing.Size(527, 323);
            this.tabHighLowMixer.TabIndex = 5;
            this.tabHighLowMixer.Text = "混合机配置";
            this.tabHighLowMixer.UseVisualStyleBackColor = true;
            // 
            // dgvHLMixerConfig
            // 
            this.dgvHLMixerConfig.AllowUserToAddRows = false;
            this.dgvHLMixerConfig.AllowUserToDeleteRows = false;
            this.dgvHLMixerConfig.AllowUserToResizeRows = false;
            this.dgvHLMixerConfig.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvHLMixerConfig.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvHLMixerConfig.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvHLMixerConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHLMixerConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemNameC,
            this.ClientHandleC,
            this.IOValueC});
            this.dgvHLMixerConfig.ContextMenuStrip = this.cms1;
            this.dgvHLMixerConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvHLMixerConfig.Location = new System.Drawing.Point(0, 0);
            this.dgvHLMixerConfig.Name = "dgvHLMixerConfig";
            this.dgvHLMixerConfig.RowHeadersVisible = false;
            this.dgvHLMixerConfig.RowTemplate.Height = 23;
            this.dgvHLMixerConfig.Size = new System.Drawing.Size(527, 323);
            this.dgvHLMixerConfig.TabIndex = 4;
            // 
            // ItemNameC
            // 
            this.ItemNameC.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ItemNameC.DataPropertyName = "ItemName";
            this.ItemNameC.Frozen = true;
            this.ItemNameC.HeaderText = "设置项";
            this.ItemNameC.Name = "ItemNameC";
            this.ItemNameC.ReadOnly = true;
            this.ItemNameC.Width = 370;
            // 
            // ClientHandleC
            // 
            this.ClientHandleC.DataPropertyName = "ClientHandle";
            this.ClientHandleC.HeaderText = "ClientHandle";
            this.ClientHandleC.Name = "ClientHandleC";
            this.ClientHandleC.ReadOnly = true;
            this.ClientHandleC.Visible = false;
            // 
            // IOValueC
            // 
            this.IOValueC.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueC.DataPropertyName = "Value";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle5.NullValue = false;
            this.IOValueC.DefaultCellStyle = dataGridViewCellStyle5;
            this.IOValueC.HeaderText = "设置值";
            this.IOValueC.Name = "IOValueC";
            this.IOValueC.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValueC.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // cms3
            // 
            this.cms3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave2});
            this.cms3.Name = "cms2";
            this.cms3.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave2
            // 
            this.tsmiSave2.Name = "tsmiSave2";
            this.tsmiSave2.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave2.Text = "存档(&S)";
            this.tsmiSave2.Click += new System.EventHandler(this.tsmiSave2_Click);
            // 
            // IOName
            // 
            this.IOName.DataPropertyName = "ItemName";
            this.IOName.HeaderText = "设置项";
            this.IOName.Name = "IOName";
            this.IOName.ReadOnly = true;
            // 
            // ClientHandle
            // 
            this.ClientHandle.DataPropertyName = "ClientHandle";
            this.ClientHandle.HeaderText = "ClientHandle";
            this.ClientHandle.Name = "ClientHandle";
            this.ClientHandle.ReadOnly = true;
            this.ClientHandle.Visible = false;
            // 
            // IOValue
            // 
            this.IOValue.DataPropertyName = "Value";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle6.NullValue = false;
            this.IOValue.DefaultCellStyle = dataGridViewCellStyle6;
            this.IOValue.HeaderText = "设置值";
            this.IOValue.Name = "IOValue";
            this.IOValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // btnAppConfig
            // 
            this.btnAppConfig.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnAppConfig.Location = new System.Drawing.Point(0, 326);
            this.btnAppConfig.Name = "btnAppConfig";
            this.btnAppConfig.Size = new System.Drawing.Size(535, 23);
            this.btnAppConfig.TabIndex = 5;
            this.btnAppConfig.Text = "程序配置";
            this.btnAppConfig.UseVisualStyleBackColor = true;
            this.btnAppConfig.Click += new System.EventHandler(this.btnAppConfig_Click);
            // 
            // frm_FactoryConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(535, 349);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnAppConfig);
            this.MinimizeBox = false;
            this.Name = "frm_FactoryConfig";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "出厂参数设置";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm_FactoryConfig_FormClosed);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfig)).EndInit();
            this.cms1.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAC)).EndInit();
            this.tabHighLowMixer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHLMixerConfig)).EndInit();
            this.cms3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView dgvConfig;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.DataGridView dgvAC;
        private System.Windows.Forms.ContextMenuStrip cms1;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameB;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleB;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IOValueB;
        private System.Windows.Forms.ContextMenuStrip cms3;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave2;
        private System.Windows.Forms.TabPage tabHighLowMixer;
        private System.Windows.Forms.DataGridView dgvHLMixerConfig;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemNameC;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleC;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IOValueC;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandle;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IOValue;
        private System.Windows.Forms.Button btnAppConfig;
    }
}
