namespace SMS_Utility
{
    partial class frmCSQStrength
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
            this.lblCSQ = new System.Windows.Forms.Label();
            this.lblCSQValue = new System.Windows.Forms.Label();
            this.pbCSQ = new System.Windows.Forms.ProgressBar();
            this.CSQBackWork = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblCSQ
            // 
            this.lblCSQ.AutoSize = true;
            this.lblCSQ.Location = new System.Drawing.Point(12, 15);
            this.lblCSQ.Name = "lblCSQ";
            this.lblCSQ.Text = "Signal quality (CSQ):";
            // 
            // lblCSQValue
            // 
            this.lblCSQValue.AutoSize = true;
            this.lblCSQValue.Location = new System.Drawing.Point(160, 15);
            this.lblCSQValue.Name = "lblCSQValue";
            // 
            // pbCSQ
            // 
            this.pbCSQ.Location = new System.Drawing.Point(12, 45);
            this.pbCSQ.Maximum = 31;
            this.pbCSQ.Name = "pbCSQ";
            this.pbCSQ.Size = new System.Drawing.Size(260, 23);
            // 
            // CSQBackWork
            // 
            this.CSQBackWork.WorkerReportsProgress = true;
            this.CSQBackWork.DoWork += new System.ComponentModel.DoWorkEventHandler(this.CSQBackWork_DoWork);
            this.CSQBackWork.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.CSQBackWork_ProgressChanged);
            // 
            // frmCSQStrength
            // 
            this.ClientSize = new System.Drawing.Size(284, 85);
            this.Controls.Add(this.pbCSQ);
            this.Controls.Add(this.lblCSQValue);
            this.Controls.Add(this.lblCSQ);
            this.Name = "frmCSQStrength";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Signal Quality";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCSQStrength_FormClosing);
            this.Load += new System.EventHandler(this.frmCSQStrength_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCSQ;
        private System.Windows.Forms.Label lblCSQValue;
        private System.Windows.Forms.ProgressBar pbCSQ;
        private System.ComponentModel.BackgroundWorker CSQBackWork;
    }
}
