namespace SMS_Utility
{
    partial class frmNetworkState
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼
        /// 編輯器修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNetworkState));
            this.NETINITIAL = new System.Windows.Forms.Label();
            this.NETCONFIG = new System.Windows.Forms.Label();
            this.NETCONNECTING = new System.Windows.Forms.Label();
            this.NETCONNECTED = new System.Windows.Forms.Label();
            this.PICTUREINIT = new System.Windows.Forms.PictureBox();
            this.PICTURECONFIG = new System.Windows.Forms.PictureBox();
            this.PICTURECONNECTING = new System.Windows.Forms.PictureBox();
            this.CONNECTSTATUS = new System.Windows.Forms.Label();
            this.CONNECTSTATUSDISPLAY = new System.Windows.Forms.Label();
            this.SystemBackWork = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.PICTUREINIT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PICTURECONFIG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PICTURECONNECTING)).BeginInit();
            this.SuspendLayout();
            // 
            // NETINITIAL
            // 
            this.NETINITIAL.AutoSize = true;
            this.NETINITIAL.Font = new System.Drawing.Font("微軟正黑體", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NETINITIAL.Location = new System.Drawing.Point(83, 39);
            this.NETINITIAL.Name = "NETINITIAL";
            this.NETINITIAL.Size = new System.Drawing.Size(190, 24);
            this.NETINITIAL.TabIndex = 0;
            this.NETINITIAL.Text = "System Initialization";
            // 
            // NETCONFIG
            // 
            this.NETCONFIG.AutoSize = true;
            this.NETCONFIG.Font = new System.Drawing.Font("微軟正黑體", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.NETCONFIG.Location = new System.Drawing.Point(83, 125);
            this.NETCONFIG.Name = "NETCONFIG";
            this.NETCONFIG.Size = new System.Drawing.Size(177, 24);
            this.NETCONFIG.TabIndex = 1;
            this.NETCONFIG.Text = "Internet Configure";
            // 
            // NETCONNECTING
            // 
            this.NETCONNECTING.AutoSize = true;
            this.NETCONNECTING.Font = new System.Drawing.Font("微軟正黑體", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.NETCONNECTING.Location = new System.Drawing.Point(72, 213);
            this.NETCONNECTING.Name = "NETCONNECTING";
            this.NETCONNECTING.Size = new System.Drawing.Size(199, 24);
            this.NETCONNECTING.TabIndex = 2;
            this.NETCONNECTING.Text = "Connecting to server";
            // 
            // NETCONNECTED
            // 
            this.NETCONNECTED.AutoSize = true;
            this.NETCONNECTED.Font = new System.Drawing.Font("微軟正黑體", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.NETCONNECTED.Location = new System.Drawing.Point(117, 301);
            this.NETCONNECTED.Name = "NETCONNECTED";
            this.NETCONNECTED.Size = new System.Drawing.Size(109, 24);
            this.NETCONNECTED.TabIndex = 3;
            this.NETCONNECTED.Text = "Connected";
            // 
            // PICTUREINIT
            // 
            this.PICTUREINIT.ErrorImage = ((System.Drawing.Image)(resources.GetObject("PICTUREINIT.ErrorImage")));
            this.PICTUREINIT.ImageLocation = "1";
            this.PICTUREINIT.InitialImage = ((System.Drawing.Image)(resources.GetObject("PICTUREINIT.InitialImage")));
            this.PICTUREINIT.Location = new System.Drawing.Point(147, 65);
            this.PICTUREINIT.Name = "PICTUREINIT";
            this.PICTUREINIT.Size = new System.Drawing.Size(49, 57);
            this.PICTUREINIT.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PICTUREINIT.TabIndex = 4;
            this.PICTUREINIT.TabStop = false;
            // 
            // PICTURECONFIG
            // 
            this.PICTURECONFIG.ErrorImage = ((System.Drawing.Image)(resources.GetObject("PICTURECONFIG.ErrorImage")));
            this.PICTURECONFIG.ImageLocation = "1";
            this.PICTURECONFIG.InitialImage = ((System.Drawing.Image)(resources.GetObject("PICTURECONFIG.InitialImage")));
            this.PICTURECONFIG.Location = new System.Drawing.Point(147, 153);
            this.PICTURECONFIG.Name = "PICTURECONFIG";
            this.PICTURECONFIG.Size = new System.Drawing.Size(49, 57);
            this.PICTURECONFIG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PICTURECONFIG.TabIndex = 5;
            this.PICTURECONFIG.TabStop = false;
            // 
            // PICTURECONNECTING
            // 
            this.PICTURECONNECTING.ErrorImage = ((System.Drawing.Image)(resources.GetObject("PICTURECONNECTING.ErrorImage")));
            this.PICTURECONNECTING.ImageLocation = "1";
            this.PICTURECONNECTING.InitialImage = ((System.Drawing.Image)(resources.GetObject("PICTURECONNECTING.InitialImage")));
            this.PICTURECONNECTING.Location = new System.Drawing.Point(147, 241);
            this.PICTURECONNECTING.Name = "PICTURECONNECTING";
            this.PICTURECONNECTING.Size = new System.Drawing.Size(49, 57);
            this.PICTURECONNECTING.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PICTURECONNECTING.TabIndex = 6;
            this.PICTURECONNECTING.TabStop = false;
            // 
            // CONNECTSTATUS
            // 
            this.CONNECTSTATUS.AutoSize = true;
            this.CONNECTSTATUS.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.CONNECTSTATUS.Location = new System.Drawing.Point(12, 9);
            this.CONNECTSTATUS.Name = "CONNECTSTATUS";
            this.CONNECTSTATUS.Size = new System.Drawing.Size(113, 17);
            this.CONNECTSTATUS.TabIndex = 7;
            this.CONNECTSTATUS.Text = "Connect Status：";
            // 
            // CONNECTSTATUSDISPLAY
            // 
            this.CONNECTSTATUSDISPLAY.AutoSize = true;
            this.CONNECTSTATUSDISPLAY.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.CONNECTSTATUSDISPLAY.Location = new System.Drawing.Point(119, 9);
            this.CONNECTSTATUSDISPLAY.Name = "CONNECTSTATUSDISPLAY";
            this.CONNECTSTATUSDISPLAY.Size = new System.Drawing.Size(0, 17);
            this.CONNECTSTATUSDISPLAY.TabIndex = 8;
            // 
            // SystemBackWork
            // 
            this.SystemBackWork.WorkerReportsProgress = true;
            this.SystemBackWork.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SystemBackWork_DoWork);
            this.SystemBackWork.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.SystemBackWork_ProgressChanged);
            // 
            // frmNetworkState
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(365, 340);
            this.Controls.Add(this.CONNECTSTATUSDISPLAY);
            this.Controls.Add(this.CONNECTSTATUS);
            this.Controls.Add(this.PICTURECONNECTING);
            this.Controls.Add(this.PICTURECONFIG);
            this.Controls.Add(this.PICTUREINIT);
            this.Controls.Add(this.NETCONNECTED);
            this.Controls.Add(this.NETCONNECTING);
            this.Controls.Add(this.NETCONFIG);
            this.Controls.Add(this.NETINITIAL);
            this.Name = "frmNetworkState";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmNetworkState";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmNetworkState_FormClosing);
            this.Load += new System.EventHandler(this.frmNetworkState_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PICTUREINIT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PICTURECONFIG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PICTURECONNECTING)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label NETINITIAL;
        private System.Windows.Forms.Label NETCONFIG;
        private System.Windows.Forms.Label NETCONNECTING;
        private System.Windows.Forms.Label NETCONNECTED;
        private System.Windows.Forms.PictureBox PICTUREINIT;
        private System.Windows.Forms.PictureBox PICTURECONFIG;
        private System.Windows.Forms.PictureBox PICTURECONNECTING;
        private System.Windows.Forms.Label CONNECTSTATUS;
        private System.Windows.Forms.Label CONNECTSTATUSDISPLAY;
        private System.ComponentModel.BackgroundWorker SystemBackWork;

    }
}
