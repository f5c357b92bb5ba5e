namespace CustomerRelationshipManagement
{
    partial class HomeScreen
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeScreen));
            this.btnCustomerInfo = new DevExpress.XtraEditors.SimpleButton();
            this.btnExit = new DevExpress.XtraEditors.SimpleButton();
            this.btnServiceCall = new DevExpress.XtraEditors.SimpleButton();
            this.btnReports = new DevExpress.XtraEditors.SimpleButton();
            this.btnServiceType = new DevExpress.XtraEditors.SimpleButton();
            this.labVersion = new System.Windows.Forms.Label();
            this.lblTrialDaysLeft = new System.Windows.Forms.Label();
            this.labRemDays = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCustomerInfo
            // 
            this.btnCustomerInfo.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.btnCustomerInfo.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCustomerInfo.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnCustomerInfo.Appearance.Options.UseBackColor = true;
            this.btnCustomerInfo.Appearance.Options.UseFont = true;
            this.btnCustomerInfo.Appearance.Options.UseForeColor = true;
            this.btnCustomerInfo.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.btnCustomerInfo.Location = new System.Drawing.Point(6, 336);
            this.btnCustomerInfo.Name = "btnCustomerInfo";
            this.btnCustomerInfo.Size = new System.Drawing.Size(152, 161);
            this.btnCustomerInfo.TabIndex = 132;
            this.btnCustomerInfo.ToolTip = "Customer Info";
            this.btnCustomerInfo.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
            this.btnCustomerInfo.Click += new System.EventHandler(this.btnCustomerInfo_Click);
            // 
            // btnExit
            // 
            this.btnExit.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExit.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnExit.Appearance.Options.UseBackColor = true;
            this.btnExit.Appearance.Options.UseFont = true;
            this.btnExit.Appearance.Options.UseForeColor = true;
            this.btnExit.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.btnExit.Location = new System.Drawing.Point(819, 346);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(118, 151);
            this.btnExit.TabIndex = 133;
            this.btnExit.ToolTip = "Exit";
            this.btnExit.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnServiceCall
            // 
            this.btnServiceCall.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.btnServiceCall.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnServiceCall.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnServiceCall.Appearance.Options.UseBackColor = true;
            this.btnServiceCall.Appearance.Options.UseFont = true;
            this.btnServiceCall.Appearance.Options.UseForeColor = true;
            this.btnServiceCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.btnServiceCall.Location = new System.Drawing.Point(125, 100);
            this.btnServiceCall.Name = "btnServiceCall";
            this.btnServiceCall.Size = new System.Drawing.Size(131, 135);
            this.btnServiceCall.TabIndex = 134;
            this.btnServiceCall.ToolTip = "Service Call";
            this.btnServiceCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
            this.btnServiceCall.Click += new System.EventHandler(this.btnServiceCall_Click);
            // 
            // btnReports
            // 
            this.btnReports.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.btnReports.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReports.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnReports.Appearance.Options.UseBackColor = true;
            this.btnReports.Appearance.Options.UseFont = true;
            this.btnReports.Appearance.Options.UseForeColor = true;
            this.btnReports.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.btnReports.Location = new System.Drawing.Point(737, 112);
            this.btnReports.Name = "btnReports";
            this.btnReports.Size = new System.Drawing.Size(112, 123);
            this.btnReports.TabIndex = 135;
            this.btnReports.ToolTip = "Reports";
            this.btnReports.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
            this.btnReports.Click += new System.EventHandler(this.btnReports_Click);
            // 
            // btnServiceType
            // 
            this.btnServiceType.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.btnServiceType.Appearance.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnServiceType.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnServiceType.Appearance.Options.UseBackColor = true;
            this.btnServiceType.Appearance.Options.UseFont = true;
            this.btnServiceType.Appearance.Options.UseForeColor = true;
            this.btnServiceType.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.btnServiceType.Location = new System.Drawing.Point(426, 164);
            this.btnServiceType.Name = "btnServiceType";
            this.btnServiceType.Size = new System.Drawing.Size(134, 149);
            this.btnServiceType.TabIndex = 136;
            this.btnServiceType.ToolTip = "Service Type";
            this.btnServiceType.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
            this.btnServiceType.Click += new System.EventHandler(this.btnServiceType_Click);
            // 
            // labVersion
            // 
            this.labVersion.AutoSize = true;
            this.labVersion.BackColor = System.Drawing.Color.Transparent;
            this.labVersion.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labVersion.ForeColor = System.Drawing.Color.White;
            this.labVersion.Location = new System.Drawing.Point(588, 144);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new System.Drawing.Size(62, 17);
            this.labVersion.TabIndex = 137;
            this.labVersion.Text = "V-1.0.0.0";
            // 
            // lblTrialDaysLeft
            // 
            this.lblTrialDaysLeft.AutoSize = true;
            this.lblTrialDaysLeft.BackColor = System.Drawing.Color.Transparent;
            this.lblTrialDaysLeft.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrialDaysLeft.ForeColor = System.Drawing.Color.White;
            this.lblTrialDaysLeft.Location = new System.Drawing.Point(500, 0);
            this.lblTrialDaysLeft.Name = "lblTrialDaysLeft";
            this.lblTrialDaysLeft.Size = new System.Drawing.Size(56, 17);
            this.lblTrialDaysLeft.TabIndex = 138;
            this.lblTrialDaysLeft.Text = "30 Days";
            // 
            // labRemDays
            // 
            this.labRemDays.AutoSize = true;
            this.labRemDays.BackColor = System.Drawing.Color.Transparent;
            this.labRemDays.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labRemDays.ForeColor = System.Drawing.Color.White;
            this.labRemDays.Location = new System.Drawing.Point(12, 9);
            this.labRemDays.Name = "labRemDays";
            this.labRemDays.Size = new System.Drawing.Size(56, 17);
            this.labRemDays.TabIndex = 138;
            this.labRemDays.Text = "30 Days";
            // 
            // HomeScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::CustomerRelationshipManagement.Properties.Resources.HomeScreen;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(959, 519);
            this.Controls.Add(this.labRemDays);
            this.Controls.Add(this.labVersion);
            this.Controls.Add(this.btnServiceType);
            this.Controls.Add(this.btnReports);
            this.Controls.Add(this.btnServiceCall);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnCustomerInfo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "HomeScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HomeScreen";
            this.Load += new System.EventHandler(this.HomeScreen_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnCustomerInfo;
        private DevExpress.XtraEditors.SimpleButton btnExit;
        private DevExpress.XtraEditors.SimpleButton btnServiceCall;
        private DevExpress.XtraEditors.SimpleButton btnReports;
        private DevExpress.XtraEditors.SimpleButton btnServiceType;
        private System.Windows.Forms.Label labVersion;
        private System.Windows.Forms.Label lblTrialDaysLeft;
        private System.Windows.Forms.Label labRemDays;
    }
}
