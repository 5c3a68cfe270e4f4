namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    partial class frm_SystemConfig
    {
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dgvM = new System.Windows.Forms.DataGridView();
            this.ItemNameM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IONameM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResetM = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaults = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dgvA = new System.Windows.Forms.DataGridView();
            this.ItemNameA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IONameA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dgvL = new System.Windows.Forms.DataGridView();
            this.ItemNameL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IONameL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.dgvR = new System.Windows.Forms.DataGridView();
            this.ItemNameR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IONameR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.dgvB = new System.Windows.Forms.DataGridView();
            this.ItemNameB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IONameB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabHLMixer = new System.Windows.Forms.TabPage();
            this.dgvHighMxier = new System.Windows.Forms.DataGridView();
            this.ItemNameH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IONameH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabOther = new System.Windows.Forms.TabPage();
            this.dgvOther = new System.Windows.Forms.DataGridView();
            this.OtItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientHandleO = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OtShowMassage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OtDecimalDigit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueO = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvM)).BeginInit();
            this.cms1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvA)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvL)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvR)).BeginInit();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvB)).BeginInit();
            this.tabHLMixer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHighMxier)).BeginInit();
            this.tabOther.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOther)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabHLMixer);
            this.tabControl1.Controls.Add(this.tabOther);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(532, 632);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dgvM);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(524, 606);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "主磅";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dgvM
            // 
            this.dgvM.AllowUserToAddRows = false;
            this.dgvM.AllowUserToDeleteRows = false;
            this.dgvM.AllowUserToResizeRows = false;
            this.dgvM.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvM.BackgroundColor = System.Drawing.Color.White;
            this.dgvM.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvM.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemNameM,
            this.ClientHandleM,
            this.IONameM,
            this.DecimalDigitsM,
            this.IOValueM});
            this.dgvM.ContextMenuStrip = this.cms1;
            this.dgvM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvM.Location = new System.Drawing.Point(3, 3);
            this.dgvM.Name = "dgvM";
            this.dgvM.RowHeadersVisible = false;
            this.dgvM.RowTemplate.Height = 23;
            this.dgvM.Size = new System.Drawing.Size(518, 600);
            this.dgvM.TabIndex = 0;
            this.dgvM.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvM_CellValidated);
            this.dgvM.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvM_DataError);
            // 
            // ItemNameM
            // 
            this.ItemNameM.DataPropertyName = "ItemName";
            this.ItemNameM.HeaderText = "ItemName";
            this.ItemNameM.Name = "ItemNameM";
            this.ItemNameM.ReadOnly = true;
            this.ItemNameM.Visible = false;
            // 
            // ClientHandleM
            // 
            this.ClientHandleM.DataPropertyName = "ClientHandle";
            this.ClientHandleM.HeaderText = "ClientHandle";
            this.ClientHandleM.Name = "ClientHandleM";
            this.ClientHandleM.ReadOnly = true;
            this.ClientHandleM.Visible = false;
            // 
            // IONameM
            // 
            this.IONameM.DataPropertyName = "ShowMassage";
            this.IONameM.HeaderText = "设置项";
            this.IONameM.Name = "IONameM";
            this.IONameM.ReadOnly = true;
            // 
            // DecimalDigitsM
            // 
            this.DecimalDigitsM.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsM.HeaderText = "小数位数";
            this.DecimalDigitsM.Name = "DecimalDigitsM";
            this.DecimalDigitsM.ReadOnly = true;
            // 
            // IOValueM
            // 
            this.IOValueM.DataPropertyName = "Value";
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueM.DefaultCellStyle = dataGridViewCellStyle1;
            this.IOValueM.HeaderText = "设置值";
            this.IOValueM.Name = "IOValueM";
            // 
            // cms1
            // 
            this.cms1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave,
            this.tsmiResetM,
            this.tsmiDefaults});
            this.cms1.Name = "cms1";
            this.cms1.Size = new System.Drawing.Size(137, 70);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(136, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // tsmiResetM
            // 
            this.tsmiResetM.Name = "tsmiResetM";
            this.tsmiResetM.Size = new System.Drawing.Size(136, 22);
            this.tsmiResetM.Tag = "SR";
            this.tsmiResetM.Text = "复归设定值";
            this.tsmiResetM.Click += new System.EventHandler(this.tsmiResetM_Click);
            // 
            // tsmiDefaults
            // 
            this.tsmiDefaults.Name = "tsmiDefaults";
            this.tsmiDefaults.Size = new System.Drawing.Size(136, 22);
            this.tsmiDefaults.Text = "复归默认值";
            this.tsmiDefaults.Click += new System.EventHandler(this.tsmiDefaults_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dgvA);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(524, 606);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "副磅";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dgvA
            // 
            this.dgvA.AllowUserToAddRows = false;
            this.dgvA.AllowUserToDeleteRows = false;
            this.dgvA.AllowUserToResizeRows = false;
            this.dgvA.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvA.BackgroundColor = System.Drawing.Color.White;
            this.dgvA.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvA.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemNameA,
            this.ClientHandleA,
            this.IONameA,
            this.DecimalDigitsA,
            this.IOValueA});
            this.dgvA.ContextMenuStrip = this.cms1;
            this.dgvA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvA.Location = new System.Drawing.Point(3, 3);
            this.dgvA.Name = "dgvA";
            this.dgvA.RowHeadersVisible = false;
            this.dgvA.RowTemplate.Height = 23;
            this.dgvA.Size = new System.Drawing.Size(518, 600);
            this.dgvA.TabIndex = 1;
            this.dgvA.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvA_CellValidated);
            this.dgvA.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvA_DataError);
            // 
            // ItemNameA
            // 
            this.ItemNameA.DataPropertyName = "ItemName";
            this.ItemNameA.HeaderText = "ItemName";
            this.ItemNameA.Name = "ItemNameA";
            this.ItemNameA.ReadOnly = true;
            this.ItemNameA.Visible = false;
            // 
            // ClientHandleA
            // 
            this.ClientHandleA.DataPropertyName = "ClientHandle";
            this.ClientHandleA.HeaderText = "ClientHandle";
            this.ClientHandleA.Name = "ClientHandleA";
            this.ClientHandleA.ReadOnly = true;
            this.ClientHandleA.Visible = false;
            // 
            // IONameA
            // 
            this.IONameA.DataPropertyName = "ShowMassage";
            this.IONameA.HeaderText = "设置项";
            this.IONameA.Name = "IONameA";
            this.IONameA.ReadOnly = true;
            // 
            // DecimalDigitsA
            // 
            this.DecimalDigitsA.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsA.HeaderText = "小数位数";
            this.DecimalDigitsA.Name = "DecimalDigitsA";
            this.DecimalDigitsA.ReadOnly = true;
            // 
            // IOValueA
            // 
            this.IOValueA.DataPropertyName = "Value";
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueA.DefaultCellStyle = dataGridViewCellStyle2;
            this.IOValueA.HeaderText = "设置值";
            this.IOValueA.Name = "IOValueA";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dgvL);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(524, 606);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "液磅";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dgvL
            // 
            this.dgvL.AllowUserToAddRows = false;
            this.dgvL.AllowUserToDeleteRows = false;
            this.dgvL.AllowUserToResizeRows = false;
            this.dgvL.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvL.BackgroundColor = System.Drawing.Color.White;
            this.dgvL.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvL.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemNameL,
            this.ClientHandleL,
            this.IONameL,
            this.DecimalDigitsL,
            this.IOValueL});
            this.dgvL.ContextMenuStrip = this.cms1;
            this.dgvL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvL.Location = new System.Drawing.Point(3, 3);
            this.dgvL.Name = "dgvL";
            this.dgvL.RowHeadersVisible = false;
            this.dgvL.RowTemplate.Height = 23;
            this.dgvL.Size = new System.Drawing.Size(518, 600);
            this.dgvL.TabIndex = 1;
            this.dgvL.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvL_CellValidated);
            this.dgvL.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvL_DataError);
            // 
            // ItemNameL
            // 
            this.ItemNameL.DataPropertyName = "ItemName";
            this.ItemNameL.HeaderText = "ItemName";
            this.ItemNameL.Name = "ItemNameL";
            this.ItemNameL.ReadOnly = true;
            this.ItemNameL.Visible = false;
            // 
            // ClientHandleL
            // 
            this.ClientHandleL.DataPropertyName = "ClientHandle";
            this.ClientHandleL.HeaderText = "ClientHandle";
            this.ClientHandleL.Name = "ClientHandleL";
            this.ClientHandleL.ReadOnly = true;
            this.ClientHandleL.Visible = false;
            // 
            // IONameL
            // 
            this.IONameL.DataPropertyName = "ShowMassage";
            this.IONameL.HeaderText = "设置项";
            this.IONameL.Name = "IONameL";
            this.IONameL.ReadOnly = true;
            // 
            // DecimalDigitsL
            // 
            this.DecimalDigitsL.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsL.HeaderText = "小数位数";
            this.DecimalDigitsL.Name = "DecimalDigitsL";
            this.DecimalDigitsL.ReadOnly = true;
            // 
            // IOValueL
            // 
            this.IOValueL.DataPropertyName = "Value";
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueL.DefaultCellStyle = dataGridViewCellStyle3;
            this.IOValueL.HeaderText = "设置值";
            this.IOValueL.Name = "IOValueL";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.dgvR);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(524, 606);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "胶料秤";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // dgvR
            // 
            this.dgvR.AllowUserToAddRows = false;
            this.dgvR.AllowUserToDeleteRows = false;
            this.dgvR.AllowUserToResizeRows = false;
            this.dgvR.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvR.BackgroundColor = System.Drawing.Color.White;
            this.dgvR.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvR.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemNameR,
            this.ClientHandleR,
            this.IONameR,
            this.DecimalDigitsR,
            this.IOValueR});
            this.dgvR.ContextMenuStrip = this.cms1;
            this.dgvR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvR.Location = new System.Drawing.Point(3, 3);
            this.dgvR.Name = "dgvR";
            this.dgvR.RowHeadersVisible = false;
            this.dgvR.RowTemplate.Height = 23;
            this.dgvR.Size = new System.Drawing.Size(518, 600);
            this.dgvR.TabIndex = 2;
            this.dgvR.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvR_CellValidated);
            this.dgvR.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvR_DataError);
            // 
            // ItemNameR
            // 
            this.ItemNameR.DataPropertyName = "ItemName";
            this.ItemNameR.HeaderText = "ItemName";
            this.ItemNameR.Name = "ItemNameR";
            this.ItemNameR.ReadOnly = true;
            this.ItemNameR.Visible = false;
            // 
            // ClientHandleR
            // 
            this.ClientHandleR.DataPropertyName = "ClientHandle";
            this.ClientHandleR.HeaderText = "ClientHandle";
            this.ClientHandleR.Name = "ClientHandleR";
            this.ClientHandleR.ReadOnly = true;
            this.ClientHandleR.Visible = false;
            // 
            // IONameR
            // 
            this.IONameR.DataPropertyName = "ShowMassage";
            this.IONameR.HeaderText = "设置项";
            this.IONameR.Name = "IONameR";
            this.IONameR.ReadOnly = true;
            // 
            // DecimalDigitsR
            // 
            this.DecimalDigitsR.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsR.HeaderText = "小数位数";
            this.DecimalDigitsR.Name = "DecimalDigitsR";
            this.DecimalDigitsR.ReadOnly = true;
            // 
            // IOValueR
            // 
            this.IOValueR.DataPropertyName = "Value";
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueR.DefaultCellStyle = dataGridViewCellStyle4;
            this.IOValueR.HeaderText = "设置值";
            this.IOValueR.Name = "IOValueR";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.dgvB);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(524, 606);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "密炼机";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // dgvB
            // 
            this.dgvB.AllowUserToAddRows = false;
            this.dgvB.AllowUserToDeleteRows = false;
            this.dgvB.AllowUserToResizeRows = false;
            this.dgvB.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvB.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvB.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvB.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvB.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemNameB,
            this.ClientHandleB,
            this.IONameB,
            this.DecimalDigitsB,
            this.IOValueB});
            this.dgvB.ContextMenuStrip = this.cms1;
            this.dgvB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvB.Location = new System.Drawing.Point(3, 3);
            this.dgvB.Name = "dgvB";
            this.dgvB.RowHeadersVisible = false;
            this.dgvB.RowTemplate.Height = 23;
            this.dgvB.Size = new System.Drawing.Size(518, 600);
            this.dgvB.TabIndex = 3;
            this.dgvB.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvB_CellValidated);
            this.dgvB.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvB_DataError);
            // 
            // ItemNameB
            // 
            this.ItemNameB.DataPropertyName = "ItemName";
            this.ItemNameB.HeaderText = "ItemName";
            this.ItemNameB.Name = "ItemNameB";
            this.ItemNameB.ReadOnly = true;
            this.ItemNameB.Visible = false;
            // 
            // ClientHandleB
            // 
            this.ClientHandleB.DataPropertyName = "ClientHandle";
            this.ClientHandleB.HeaderText = "ClientHandle";
            this.ClientHandleB.Name = "ClientHandleB";
            this.ClientHandleB.ReadOnly = true;
            this.ClientHandleB.Visible = false;
            // 
            // IONameB
            // 
            this.IONameB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IONameB.DataPropertyName = "ShowMassage";
            this.IONameB.HeaderText = "设置项";
            this.IONameB.Name = "IONameB";
            this.IONameB.ReadOnly = true;
            this.IONameB.Width = 280;
            // 
            // DecimalDigitsB
            // 
            this.DecimalDigitsB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DecimalDigitsB.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsB.HeaderText = "小数位数";
            this.DecimalDigitsB.Name = "DecimalDigitsB";
            this.DecimalDigitsB.ReadOnly = true;
            this.DecimalDigitsB.Width = 120;
            // 
            // IOValueB
            // 
            this.IOValueB.DataPropertyName = "Value";
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueB.DefaultCellStyle = dataGridViewCellStyle6;
            this.IOValueB.HeaderText = "设置值";
            this.IOValueB.Name = "IOValueB";
            // 
            // tabHLMixer
            // 
            this.tabHLMixer.Controls.Add(this.dgvHighMxier);
            this.tabHLMixer.Location = new System.Drawing.Point(4, 22);
            this.tabHLMixer.Name = "tabHLMixer";
            this.tabHLMixer.Padding = new System.Windows.Forms.Padding(3);
            this.tabHLMixer.Size = new System.Drawing.Size(524, 606);
            this.tabHLMixer.TabIndex = 5;
            this.tabHLMixer.Text = "混合机";
            this.tabHLMixer.UseVisualStyleBackColor = true;
            // 
            // dgvHighMxier
            // 
            this.dgvHighMxier.AllowUserToAddRows = false;
            this.dgvHighMxier.AllowUserToDeleteRows = false;
            this.dgvHighMxier.AllowUserToResizeRows = false;
            this.dgvHighMxier.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvHighMxier.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvHighMxier.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgvHighMxier.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHighMxier.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemNameH,
            this.ClientHandleH,
            this.IONameH,
            this.DecimalDigitsH,
            this.IOValueH});
            this.dgvHighMxier.ContextMenuStrip = this.cms1;
            this.dgvHighMxier.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvHighMxier.Location = new System.Drawing.Point(3, 3);
            this.dgvHighMxier.Name = "dgvHighMxier";
            this.dgvHighMxier.RowHeadersVisible = false;
            this.dgvHighMxier.RowTemplate.Height = 23;
            this.dgvHighMxier.Size = new System.Drawing.Size(518, 600);
            this.dgvHighMxier.TabIndex = 4;
            this.dgvHighMxier.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHighMxier_CellValidated);
            this.dgvHighMxier.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvHighMxier_DataError);
            // 
            // ItemNameH
            // 
            this.ItemNameH.DataPropertyName = "ItemName";
            this.ItemNameH.HeaderText = "ItemName";
            this.ItemNameH.Name = "ItemNameH";
            this.ItemNameH.ReadOnly = true;
            this.ItemNameH.Visible = false;
            // 
            // ClientHandleH
            // 
            this.ClientHandleH.DataPropertyName = "ClientHandle";
            this.ClientHandleH.HeaderText = "ClientHandle";
            this.ClientHandleH.Name = "ClientHandleH";
            this.ClientHandleH.ReadOnly = true;
            this.ClientHandleH.Visible = false;
            // 
            // IONameH
            // 
            this.IONameH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IONameH.DataPropertyName = "ShowMassage";
            this.IONameH.HeaderText = "设置项";
            this.IONameH.Name = "IONameH";
            this.IONameH.ReadOnly = true;
            this.IONameH.Width = 280;
            // 
            // DecimalDigitsH
            // 
            this.DecimalDigitsH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DecimalDigitsH.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsH.HeaderText = "小数位数";
            this.DecimalDigitsH.Name = "DecimalDigitsH";
            this.DecimalDigitsH.ReadOnly = true;
            this.DecimalDigitsH.Width = 120;
            // 
            // IOValueH
            // 
            this.IOValueH.DataPropertyName = "Value";
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueH.DefaultCellStyle = dataGridViewCellStyle8;
            this.IOValueH.HeaderText = "设置值";
            this.IOValueH.Name = "IOValueH";
            // 
            // tabOther
            // 
            this.tabOther.Controls.Add(this.dgvOther);
            this.tabOther.Location = new System.Drawing.Point(4, 22);
            this.tabOther.Name = "tabOther";
            this.tabOther.Padding = new System.Windows.Forms.Padding(3);
            this.tabOther.Size = new System.Drawing.Size(524, 606);
            this.tabOther.TabIndex = 6;
            this.tabOther.Text = "其他";
            this.tabOther.UseVisualStyleBackColor = true;
            // 
            // dgvOther
            // 
            this.dgvOther.AllowUserToAddRows = false;
            this.dgvOther.AllowUserToDeleteRows = false;
            this.dgvOther.AllowUserToResizeRows = false;
            this.dgvOther.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvOther.BackgroundColor = System.Drawing.Color.White;
            this.dgvOther.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOther.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.OtItemName,
            this.ClientHandleO,
            this.OtShowMassage,
            this.OtDecimalDigit,
            this.IOValueO});
            this.dgvOther.ContextMenuStrip = this.cms1;
            this.dgvOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvOther.Location = new System.Drawing.Point(3, 3);
            this.dgvOther.Name = "dgvOther";
            this.dgvOther.RowHeadersVisible = false;
            this.dgvOther.RowTemplate.Height = 23;
            this.dgvOther.Size = new System.Drawing.Size(518, 600);
            this.dgvOther.TabIndex = 1;
            this.dgvOther.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvOther_CellValidated);
            this.dgvOther.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvOther_DataError);
            // 
            // OtItemName
            // 
            this.OtItemName.DataPropertyName = "ItemName";
            this.OtItemName.HeaderText = "ItemName";
            this.OtItemName.Name = "OtItemName";
            this.OtItemName.ReadOnly = true;
            this.OtItemName.Visible = false;
            // 
            // ClientHandleO
            // 
            this.ClientHandleO.DataPropertyName = "ClientHandle";
            this.ClientHandleO.HeaderText = "ClientHandle";
            this.ClientHandleO.Name = "ClientHandleO";
            this.ClientHandleO.ReadOnly = true;
            this.ClientHandleO.Visible = false;
            // 
            // OtShowMassage
            // 
            this.OtShowMassage.DataPropertyName = "ShowMassage";
            this.OtShowMassage.HeaderText = "设置项";
            this.OtShowMassage.Name = "OtShowMassage";
            this.OtShowMassage.ReadOnly = true;
            // 
            // OtDecimalDigit
            // 
            this.OtDecimalDigit.DataPropertyName = "DecimalDigit";
            this.OtDecimalDigit.HeaderText = "小数位数";
            this.OtDecimalDigit.Name = "OtDecimalDigit";
            this.OtDecimalDigit.ReadOnly = true;
            // 
            // IOValueO
            // 
            this.IOValueO.DataPropertyName = "Value";
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueO.DefaultCellStyle = dataGridViewCellStyle9;
            this.IOValueO.HeaderText = "设置值";
            this.IOValueO.Name = "IOValueO";
            // 
            // frm_SystemConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 632);
            this.Controls.Add(this.tabControl1);
            this.MinimizeBox = false;
            this.Name = "frm_SystemConfig";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设备参数设置";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm_SystemConfig_FormClosed);
            this.Load += new System.EventHandler(this.frm_SystemConfig_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvM)).EndInit();
            this.cms1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvA)).EndInit();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvL)).EndInit();
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvR)).EndInit();
            this.tabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvB)).EndInit();
            this.tabHLMixer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHighMxier)).EndInit();
            this.tabOther.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvOther)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView dgvM;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView dgvA;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView dgvL;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.DataGridView dgvR;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.DataGridView dgvB;
        private System.Windows.Forms.ContextMenuStrip cms1;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemNameM;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameM;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueM;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemNameA;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleA;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameA;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsA;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueA;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemNameL;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleL;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameL;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsL;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueL;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemNameR;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleR;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameR;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsR;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueR;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemNameB;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleB;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameB;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsB;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueB;
        private System.Windows.Forms.TabPage tabHLMixer;
        private System.Windows.Forms.DataGridView dgvHighMxier;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemNameH;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleH;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameH;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsH;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueH;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetM;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaults;
        private System.Windows.Forms.TabPage tabOther;
        private System.Windows.Forms.DataGridView dgvOther;
        private System.Windows.Forms.DataGridViewTextBoxColumn OtItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClientHandleO;
        private System.Windows.Forms.DataGridViewTextBoxColumn OtShowMassage;
        private System.Windows.Forms.DataGridViewTextBoxColumn OtDecimalDigit;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueO;
    }
}
