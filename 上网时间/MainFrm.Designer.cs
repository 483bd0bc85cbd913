namespace 上网时间
{
    partial class MainFrm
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbView = new System.Windows.Forms.ComboBox();
            this.lvList = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chTime = new System.Windows.Forms.ColumnHeader();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelm.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelb
            // 
            this.panelb.Location = new System.Drawing.Point(10, 393);
            // 
            // panelm
            // 
            this.panelm.Controls.Add(this.lvList);
            this.panelm.Controls.Add(this.cbView);
            this.panelm.Controls.Add(this.label3);
            this.panelm.Controls.Add(this.label2);
            this.panelm.Controls.Add(this.label1);
            this.panelm.Size = new System.Drawing.Size(393, 362);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Purple;
            this.label1.Location = new System.Drawing.Point(13, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "今日上网时长：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Purple;
            this.label2.Location = new System.Drawing.Point(13, 36);
            this.label2.Name = "label2";
            this.label2.TabIndex = 1;
            this.label2.Text = "上次上网时长：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Purple;
            this.label3.Location = new System.Drawing.Point(13, 60);
            this.label3.Name = "label3";
            this.label3.TabIndex = 2;
            this.label3.Text = "今日开机时长：";
            // 
            // cbView
            // 
            this.cbView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbView.Items.AddRange(new object[] {
            "今日每次上网",
            "本月每天上网",
            "每月上网",
            "每年上网"});
            this.cbView.Location = new System.Drawing.Point(13, 88);
            this.cbView.Name = "cbView";
            this.cbView.Size = new System.Drawing.Size(160, 20);
            this.cbView.TabIndex = 3;
            this.cbView.SelectedIndexChanged += new System.EventHandler(this.cbView_SelectedIndexChanged);
            // 
            // lvList
            // 
            this.lvList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chTime});
            this.lvList.FullRowSelect = true;
            this.lvList.Location = new System.Drawing.Point(13, 116);
            this.lvList.Name = "lvList";
            this.lvList.Size = new System.Drawing.Size(367, 234);
            this.lvList.TabIndex = 4;
            this.lvList.View = System.Windows.Forms.View.Details;
            // 
            // chName
            // 
            this.chName.Text = "时间";
            this.chName.Width = 160;
            // 
            // chTime
            // 
            this.chTime.Text = "时长";
            this.chTime.Width = 160;
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderHeight = 430;
            this.BorderWidth = 400;
            this.ClientSize = new System.Drawing.Size(400, 430);
            this.FormTitle = "上网时间";
            this.Name = "MainFrm";
            this.Text = "上网时间";
            this.panelm.ResumeLayout(false);
            this.panelm.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbView;
        private System.Windows.Forms.ListView lvList;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chTime;
        private System.Windows.Forms.Timer timer1;
    }
}
