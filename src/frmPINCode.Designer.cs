namespace SMS_Utility
{
    partial class frmPINCode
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
            this.lblPIN = new System.Windows.Forms.Label();
            this.txtPIN = new System.Windows.Forms.TextBox();
            this.lblPUK = new System.Windows.Forms.Label();
            this.txtPUK = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPIN
            // 
            this.lblPIN.AutoSize = true;
            this.lblPIN.Location = new System.Drawing.Point(12, 15);
            this.lblPIN.Name = "lblPIN";
            this.lblPIN.Text = "PIN (4-8 digits):";
            // 
            // txtPIN
            // 
            this.txtPIN.Location = new System.Drawing.Point(130, 12);
            this.txtPIN.MaxLength = 8;
            this.txtPIN.Name = "txtPIN";
            this.txtPIN.Size = new System.Drawing.Size(140, 20);
            // 
            // lblPUK
            // 
            this.lblPUK.AutoSize = true;
            this.lblPUK.Location = new System.Drawing.Point(12, 45);
            this.lblPUK.Name = "lblPUK";
            this.lblPUK.Text = "PUK (8 digits):";
            // 
            // txtPUK
            // 
            this.txtPUK.Location = new System.Drawing.Point(130, 42);
            this.txtPUK.MaxLength = 8;
            this.txtPUK.Name = "txtPUK";
            this.txtPUK.Size = new System.Drawing.Size(140, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(114, 75);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(195, 75);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // frmPINCode
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 110);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtPUK);
            this.Controls.Add(this.lblPUK);
            this.Controls.Add(this.txtPIN);
            this.Controls.Add(this.lblPIN);
            this.Name = "frmPINCode";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PIN/PUK Code";
            this.Load += new System.EventHandler(this.frmPINCode_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPIN;
        private System.Windows.Forms.TextBox txtPIN;
        private System.Windows.Forms.Label lblPUK;
        private System.Windows.Forms.TextBox txtPUK;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
