namespace PmsOrderTest
{
    partial class SimulatorOrder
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bt1 = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.bt2 = new System.Windows.Forms.Button();
            this.bt3 = new System.Windows.Forms.Button();
            this.bt4 = new System.Windows.Forms.Button();
            this.cb_1 = new System.Windows.Forms.ComboBox();
            this.cb_2 = new System.Windows.Forms.ComboBox();
            this.cb_3 = new System.Windows.Forms.ComboBox();
            this.cb_4 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbr = new System.Windows.Forms.CheckBox();
            this.btDeleteExpOrder = new System.Windows.Forms.Button();
            this.dgvWaitingAppendOrder = new System.Windows.Forms.DataGridView();
            this.Carrier = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btGetWaitingAppendOrder = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tbCarrierTest = new System.Windows.Forms.TextBox();
            this.btCarrierTest = new System.Windows.Forms.Button();
            this.btCreateTableTest = new System.Windows.Forms.Button();
            this.tbOrderID = new System.Windows.Forms.TextBox();
            this.btCancelOrder = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cbAppendOrder = new System.Windows.Forms.ComboBox();
            this.btAp1 = new System.Windows.Forms.Button();
            this.btAp2 = new System.Windows.Forms.Button();
            this.btAp3 = new System.Windows.Forms.Button();
            this.btAp4 = new System.Windows.Forms.Button();
            this.btMaterialBindingTest = new System.Windows.Forms.Button();
            this.btArrtoString = new System.Windows.Forms.Button();
            this.btstringToArr = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWaitingAppendOrder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // bt1
            // 
            this.bt1.Location = new System.Drawing.Point(180, 8);
            this.bt1.Name = "bt1";
            this.bt1.Size = new System.Drawing.Size(134, 23);
            this.bt1.TabIndex = 0;
            this.bt1.Text = "添加订单任务-单点";
            this.bt1.UseVisualStyleBackColor = true;
            this.bt1.Click += new System.EventHandler(this.bt1_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(1178, 180);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // bt2
            // 
            this.bt2.Location = new System.Drawing.Point(180, 37);
            this.bt2.Name = "bt2";
            this.bt2.Size = new System.Drawing.Size(134, 23);
            this.bt2.TabIndex = 3;
            this.bt2.Text = "添加订单任务-双点";
            this.bt2.UseVisualStyleBackColor = true;
            this.bt2.Click += new System.EventHandler(this.bt2_Click);
            // 
            // bt3
            // 
            this.bt3.Location = new System.Drawing.Point(180, 66);
            this.bt3.Name = "bt3";
            this.bt3.Size = new System.Drawing.Size(134, 23);
            this.bt3.TabIndex = 4;
            this.bt3.Text = "添加订单任务-三点";
            this.bt3.UseVisualStyleBackColor = true;
            this.bt3.Click += new System.EventHandler(this.bt3_Click);
            // 
            // bt4
            // 
            this.bt4.Location = new System.Drawing.Point(180, 95);
            this.bt4.Name = "bt4";
            this.bt4.Size = new System.Drawing.Size(134, 23);
            this.bt4.TabIndex = 5;
            this.bt4.Text = "添加订单任务-四点";
            this.bt4.UseVisualStyleBackColor = true;
            this.bt4.Click += new System.EventHandler(this.bt4_Click);
            // 
            // cb_1
            // 
            this.cb_1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_1.FormattingEnabled = true;
            this.cb_1.Location = new System.Drawing.Point(38, 13);
            this.cb_1.Name = "cb_1";
            this.cb_1.Size = new System.Drawing.Size(121, 20);
            this.cb_1.TabIndex = 6;
            // 
            // cb_2
            // 
            this.cb_2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_2.FormattingEnabled = true;
            this.cb_2.Location = new System.Drawing.Point(38, 43);
            this.cb_2.Name = "cb_2";
            this.cb_2.Size = new System.Drawing.Size(121, 20);
            this.cb_2.TabIndex = 7;
            // 
            // cb_3
            // 
            this.cb_3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_3.FormattingEnabled = true;
            this.cb_3.Location = new System.Drawing.Point(38, 71);
            this.cb_3.Name = "cb_3";
            this.cb_3.Size = new System.Drawing.Size(121, 20);
            this.cb_3.TabIndex = 8;
            // 
            // cb_4
            // 
            this.cb_4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_4.FormattingEnabled = true;
            this.cb_4.Location = new System.Drawing.Point(38, 98);
            this.cb_4.Name = "cb_4";
            this.cb_4.Size = new System.Drawing.Size(121, 20);
            this.cb_4.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "点1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "点3";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "点2";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(23, 12);
            this.label4.TabIndex = 14;
            this.label4.Text = "点4";
            // 
            // cbr
            // 
            this.cbr.AutoSize = true;
            this.cbr.Location = new System.Drawing.Point(111, 124);
            this.cbr.Name = "cbr";
            this.cbr.Size = new System.Drawing.Size(48, 16);
            this.cbr.TabIndex = 15;
            this.cbr.Text = "释放";
            this.cbr.UseVisualStyleBackColor = true;
            // 
            // btDeleteExpOrder
            // 
            this.btDeleteExpOrder.Location = new System.Drawing.Point(338, 175);
            this.btDeleteExpOrder.Name = "btDeleteExpOrder";
            this.btDeleteExpOrder.Size = new System.Drawing.Size(95, 23);
            this.btDeleteExpOrder.TabIndex = 16;
            this.btDeleteExpOrder.Text = "删除异常任务";
            this.btDeleteExpOrder.UseVisualStyleBackColor = true;
            this.btDeleteExpOrder.Click += new System.EventHandler(this.btDeleteExpOrder_Click);
            // 
            // dgvWaitingAppendOrder
            // 
            this.dgvWaitingAppendOrder.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWaitingAppendOrder.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Carrier,
            this.OrderID,
            this.StartTime});
            this.dgvWaitingAppendOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWaitingAppendOrder.Location = new System.Drawing.Point(0, 0);
            this.dgvWaitingAppendOrder.Name = "dgvWaitingAppendOrder";
            this.dgvWaitingAppendOrder.RowTemplate.Height = 23;
            this.dgvWaitingAppendOrder.Size = new System.Drawing.Size(574, 304);
            this.dgvWaitingAppendOrder.TabIndex = 17;
            // 
            // Carrier
            // 
            this.Carrier.HeaderText = "Carrier";
            this.Carrier.Name = "Carrier";
            // 
            // OrderID
            // 
            this.OrderID.HeaderText = "OrderID";
            this.OrderID.Name = "OrderID";
            // 
            // StartTime
            // 
            this.StartTime.HeaderText = "StartTime";
            this.StartTime.Name = "StartTime";
            // 
            // btGetWaitingAppendOrder
            // 
            this.btGetWaitingAppendOrder.Location = new System.Drawing.Point(338, 204);
            this.btGetWaitingAppendOrder.Name = "btGetWaitingAppendOrder";
            this.btGetWaitingAppendOrder.Size = new System.Drawing.Size(95, 23);
            this.btGetWaitingAppendOrder.TabIndex = 18;
            this.btGetWaitingAppendOrder.Text = "获取等待续接任务";
            this.btGetWaitingAppendOrder.UseVisualStyleBackColor = true;
            this.btGetWaitingAppendOrder.Click += new System.EventHandler(this.btGetWaitingAppendOrder_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(1178, 488);
            this.splitContainer1.SplitterDistance = 180;
            this.splitContainer1.TabIndex = 19;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.dgvWaitingAppendOrder);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.btstringToArr);
            this.splitContainer2.Panel2.Controls.Add(this.btArrtoString);
            this.splitContainer2.Panel2.Controls.Add(this.btMaterialBindingTest);
            this.splitContainer2.Panel2.Controls.Add(this.tbCarrierTest);
            this.splitContainer2.Panel2.Controls.Add(this.btCarrierTest);
            this.splitContainer2.Panel2.Controls.Add(this.btCreateTableTest);
            this.splitContainer2.Panel2.Controls.Add(this.tbOrderID);
            this.splitContainer2.Panel2.Controls.Add(this.btCancelOrder);
            this.splitContainer2.Panel2.Controls.Add(this.label5);
            this.splitContainer2.Panel2.Controls.Add(this.cbAppendOrder);
            this.splitContainer2.Panel2.Controls.Add(this.btAp1);
            this.splitContainer2.Panel2.Controls.Add(this.btAp2);
            this.splitContainer2.Panel2.Controls.Add(this.btAp3);
            this.splitContainer2.Panel2.Controls.Add(this.btAp4);
            this.splitContainer2.Panel2.Controls.Add(this.cb_3);
            this.splitContainer2.Panel2.Controls.Add(this.btGetWaitingAppendOrder);
            this.splitContainer2.Panel2.Controls.Add(this.bt1);
            this.splitContainer2.Panel2.Controls.Add(this.btDeleteExpOrder);
            this.splitContainer2.Panel2.Controls.Add(this.bt2);
            this.splitContainer2.Panel2.Controls.Add(this.cbr);
            this.splitContainer2.Panel2.Controls.Add(this.bt3);
            this.splitContainer2.Panel2.Controls.Add(this.label4);
            this.splitContainer2.Panel2.Controls.Add(this.bt4);
            this.splitContainer2.Panel2.Controls.Add(this.label2);
            this.splitContainer2.Panel2.Controls.Add(this.cb_1);
            this.splitContainer2.Panel2.Controls.Add(this.label3);
            this.splitContainer2.Panel2.Controls.Add(this.cb_2);
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.cb_4);
            this.splitContainer2.Size = new System.Drawing.Size(1178, 304);
            this.splitContainer2.SplitterDistance = 574;
            this.splitContainer2.TabIndex = 0;
            // 
            // tbCarrierTest
            // 
            this.tbCarrierTest.Location = new System.Drawing.Point(320, 90);
            this.tbCarrierTest.Name = "tbCarrierTest";
            this.tbCarrierTest.Size = new System.Drawing.Size(128, 21);
            this.tbCarrierTest.TabIndex = 29;
            // 
            // btCarrierTest
            // 
            this.btCarrierTest.Location = new System.Drawing.Point(454, 90);
            this.btCarrierTest.Name = "btCarrierTest";
            this.btCarrierTest.Size = new System.Drawing.Size(134, 23);
            this.btCarrierTest.TabIndex = 28;
            this.btCarrierTest.Text = "小车接口测试";
            this.btCarrierTest.UseVisualStyleBackColor = true;
            this.btCarrierTest.Click += new System.EventHandler(this.btCarrierTest_Click);
            // 
            // btCreateTableTest
            // 
            this.btCreateTableTest.Location = new System.Drawing.Point(454, 46);
            this.btCreateTableTest.Name = "btCreateTableTest";
            this.btCreateTableTest.Size = new System.Drawing.Size(134, 23);
            this.btCreateTableTest.TabIndex = 27;
            this.btCreateTableTest.Text = "maradb创建表测试";
            this.btCreateTableTest.UseVisualStyleBackColor = true;
            this.btCreateTableTest.Click += new System.EventHandler(this.btCreateTableTest_Click);
            // 
            // tbOrderID
            // 
            this.tbOrderID.Location = new System.Drawing.Point(320, 10);
            this.tbOrderID.Name = "tbOrderID";
            this.tbOrderID.Size = new System.Drawing.Size(128, 21);
            this.tbOrderID.TabIndex = 26;
            // 
            // btCancelOrder
            // 
            this.btCancelOrder.Location = new System.Drawing.Point(454, 10);
            this.btCancelOrder.Name = "btCancelOrder";
            this.btCancelOrder.Size = new System.Drawing.Size(134, 23);
            this.btCancelOrder.TabIndex = 25;
            this.btCancelOrder.Text = "取消任务";
            this.btCancelOrder.UseVisualStyleBackColor = true;
            this.btCancelOrder.Click += new System.EventHandler(this.btCancelOrder_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 186);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 24;
            this.label5.Text = "ID";
            // 
            // cbAppendOrder
            // 
            this.cbAppendOrder.FormattingEnabled = true;
            this.cbAppendOrder.Location = new System.Drawing.Point(38, 181);
            this.cbAppendOrder.Name = "cbAppendOrder";
            this.cbAppendOrder.Size = new System.Drawing.Size(121, 20);
            this.cbAppendOrder.TabIndex = 23;
            // 
            // btAp1
            // 
            this.btAp1.Location = new System.Drawing.Point(180, 178);
            this.btAp1.Name = "btAp1";
            this.btAp1.Size = new System.Drawing.Size(134, 23);
            this.btAp1.TabIndex = 19;
            this.btAp1.Text = "续接任务-单点";
            this.btAp1.UseVisualStyleBackColor = true;
            this.btAp1.Click += new System.EventHandler(this.btAp1_Click);
            // 
            // btAp2
            // 
            this.btAp2.Location = new System.Drawing.Point(180, 207);
            this.btAp2.Name = "btAp2";
            this.btAp2.Size = new System.Drawing.Size(134, 23);
            this.btAp2.TabIndex = 20;
            this.btAp2.Text = "续接任务-双点";
            this.btAp2.UseVisualStyleBackColor = true;
            this.btAp2.Click += new System.EventHandler(this.btAp2_Click);
            // 
            // btAp3
            // 
            this.btAp3.Location = new System.Drawing.Point(180, 236);
            this.btAp3.Name = "btAp3";
            this.btAp3.Size = new System.Drawing.Size(134, 23);
            this.btAp3.TabIndex = 21;
            this.btAp3.Text = "续接任务-三点";
            this.btAp3.UseVisualStyleBackColor = true;
            this.btAp3.Click += new System.EventHandler(this.btAp3_Click);
            // 
            // btAp4
            // 
            this.btAp4.Location = new System.Drawing.Point(180, 265);
            this.btAp4.Name = "btAp4";
            this.btAp4.Size = new System.Drawing.Size(134, 23);
            this.btAp4.TabIndex = 22;
            this.btAp4.Text = "续接任务-四点";
            this.btAp4.UseVisualStyleBackColor = true;
            this.btAp4.Click += new System.EventHandler(this.btAp4_Click);
            // 
            // btMaterialBindingTest
            // 
            this.btMaterialBindingTest.Location = new System.Drawing.Point(454, 124);
            this.btMaterialBindingTest.Name = "btMaterialBindingTest";
            this.btMaterialBindingTest.Size = new System.Drawing.Size(134, 23);
            this.btMaterialBindingTest.TabIndex = 30;
            this.btMaterialBindingTest.Text = "物料绑定测试";
            this.btMaterialBindingTest.UseVisualStyleBackColor = true;
            this.btMaterialBindingTest.Click += new System.EventHandler(this.btMaterialBindingTest_Click);
            // 
            // btArrtoString
            // 
            this.btArrtoString.Location = new System.Drawing.Point(454, 186);
            this.btArrtoString.Name = "btArrtoString";
            this.btArrtoString.Size = new System.Drawing.Size(134, 23);
            this.btArrtoString.TabIndex = 31;
            this.btArrtoString.Text = "ArrtoString";
            this.btArrtoString.UseVisualStyleBackColor = true;
            this.btArrtoString.Click += new System.EventHandler(this.btArrtoString_Click);
            // 
            // btstringToArr
            // 
            this.btstringToArr.Location = new System.Drawing.Point(454, 153);
            this.btstringToArr.Name = "btstringToArr";
            this.btstringToArr.Size = new System.Drawing.Size(134, 23);
            this.btstringToArr.TabIndex = 32;
            this.btstringToArr.Text = "stringToArr";
            this.btstringToArr.UseVisualStyleBackColor = true;
            this.btstringToArr.Click += new System.EventHandler(this.btstringToArr_Click);
            // 
            // SimulatorOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1178, 488);
            this.Controls.Add(this.splitContainer1);
            this.Name = "SimulatorOrder";
            this.Text = "SimulatorOrder";
            this.Load += new System.EventHandler(this.SimulatorOrder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWaitingAppendOrder)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button bt1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button bt2;
        private System.Windows.Forms.Button bt3;
        private System.Windows.Forms.Button bt4;
        private System.Windows.Forms.ComboBox cb_1;
        private System.Windows.Forms.ComboBox cb_2;
        private System.Windows.Forms.ComboBox cb_3;
        private System.Windows.Forms.ComboBox cb_4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbr;
        private System.Windows.Forms.Button btDeleteExpOrder;
        private System.Windows.Forms.DataGridView dgvWaitingAppendOrder;
        private System.Windows.Forms.Button btGetWaitingAppendOrder;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Carrier;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderID;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartTime;
        private System.Windows.Forms.ComboBox cbAppendOrder;
        private System.Windows.Forms.Button btAp1;
        private System.Windows.Forms.Button btAp2;
        private System.Windows.Forms.Button btAp3;
        private System.Windows.Forms.Button btAp4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btCancelOrder;
        private System.Windows.Forms.TextBox tbOrderID;
        private System.Windows.Forms.Button btCreateTableTest;
        private System.Windows.Forms.TextBox tbCarrierTest;
        private System.Windows.Forms.Button btCarrierTest;
        private System.Windows.Forms.Button btMaterialBindingTest;
        private System.Windows.Forms.Button btstringToArr;
        private System.Windows.Forms.Button btArrtoString;
    }
}
