namespace SMS_Utility
{
    partial class frmVersion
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
            this.lblUtility = new System.Windows.Forms.Label();
            this.lblUtilityValue = new System.Windows.Forms.Label();
            this.lblDevice = new System.Windows.Forms.Label();
            this.lblDeviceValue = new System.Windows.Forms.Label();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.lblFirmwareValue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblUtility
            // 
            this.lblUtility.AutoSize = true;
            this.lblUtility.Location = new System.Drawing.Point(12, 15);
            this.lblUtility.Name = "lblUtility";
            this.lblUtility.Text = "Utility:";
            // 
            // lblUtilityValue
            // 
            this.lblUtilityValue.AutoSize = true;
            this.lblUtilityValue.Location = new System.Drawing.Point(110, 15);
            this.lblUtilityValue.Name = "lblUtilityValue";
            // 
            // lblDevice
            // 
            this.lblDevice.AutoSize = true;
            this.lblDevice.Location = new System.Drawing.Point(12, 45);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Text = "Device:";
            // 
            // lblDeviceValue
            // 
            this.lblDeviceValue.AutoSize = true;
            this.lblDeviceValue.Location = new System.Drawing.Point(110, 45);
            this.lblDeviceValue.Name = "lblDeviceValue";
            // 
            // lblFirmware
            // 
            this.lblFirmware.AutoSize = true;
            this.lblFirmware.Location = new System.Drawing.Point(12, 75);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Text = "Firmware:";
            // 
            // lblFirmwareValue
            // 
            this.lblFirmwareValue.AutoSize = true;
            this.lblFirmwareValue.Location = new System.Drawing.Point(110, 75);
            this.lblFirmwareValue.Name = "lblFirmwareValue";
            // 
            // frmVersion
            // 
            this.ClientSize = new System.Drawing.Size(300, 105);
            this.Controls.Add(this.lblFirmwareValue);
            this.Controls.Add(this.lblFirmware);
            this.Controls.Add(this.lblDeviceValue);
            this.Controls.Add(this.lblDevice);
            this.Controls.Add(this.lblUtilityValue);
            this.Controls.Add(this.lblUtility);
            this.Name = "frmVersion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Firmware Version";
            this.Load += new System.EventHandler(this.frmVersion_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblUtility;
        private System.Windows.Forms.Label lblUtilityValue;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.Label lblDeviceValue;
        private System.Windows.Forms.Label lblFirmware;
        private System.Windows.Forms.Label lblFirmwareValue;
    }
}
