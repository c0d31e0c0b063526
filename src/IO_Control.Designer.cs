namespace SMS_Utility
{
    partial class IO_Control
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
            this.gbDI = new System.Windows.Forms.GroupBox();
            this.chkDI1 = new System.Windows.Forms.CheckBox();
            this.chkDI2 = new System.Windows.Forms.CheckBox();
            this.chkDI3 = new System.Windows.Forms.CheckBox();
            this.chkDI4 = new System.Windows.Forms.CheckBox();
            this.gbDO = new System.Windows.Forms.GroupBox();
            this.chkDO1 = new System.Windows.Forms.CheckBox();
            this.chkDO2 = new System.Windows.Forms.CheckBox();
            this.chkDO3 = new System.Windows.Forms.CheckBox();
            this.chkDO4 = new System.Windows.Forms.CheckBox();
            this.IOBackWork = new System.ComponentModel.BackgroundWorker();
            this.gbDI.SuspendLayout();
            this.gbDO.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDI
            // 
            this.gbDI.Controls.Add(this.chkDI1);
            this.gbDI.Controls.Add(this.chkDI2);
            this.gbDI.Controls.Add(this.chkDI3);
            this.gbDI.Controls.Add(this.chkDI4);
            this.gbDI.Location = new System.Drawing.Point(12, 12);
            this.gbDI.Name = "gbDI";
            this.gbDI.Size = new System.Drawing.Size(125, 130);
            this.gbDI.Text = "Digital Inputs";
            // 
            // chkDI1
            // 
            this.chkDI1.AutoCheck = false;
            this.chkDI1.Location = new System.Drawing.Point(15, 20);
            this.chkDI1.Name = "chkDI1";
            this.chkDI1.Size = new System.Drawing.Size(100, 20);
            this.chkDI1.Text = "DI1";
            // 
            // chkDI2
            // 
            this.chkDI2.AutoCheck = false;
            this.chkDI2.Location = new System.Drawing.Point(15, 45);
            this.chkDI2.Name = "chkDI2";
            this.chkDI2.Size = new System.Drawing.Size(100, 20);
            this.chkDI2.Text = "DI2";
            // 
            // chkDI3
            // 
            this.chkDI3.AutoCheck = false;
            this.chkDI3.Location = new System.Drawing.Point(15, 70);
            this.chkDI3.Name = "chkDI3";
            this.chkDI3.Size = new System.Drawing.Size(100, 20);
            this.chkDI3.Text = "DI3";
            // 
            // chkDI4
            // 
            this.chkDI4.AutoCheck = false;
            this.chkDI4.Location = new System.Drawing.Point(15, 95);
            this.chkDI4.Name = "chkDI4";
            this.chkDI4.Size = new System.Drawing.Size(100, 20);
            this.chkDI4.Text = "DI4";
            // 
            // gbDO
            // 
            this.gbDO.Controls.Add(this.chkDO1);
            this.gbDO.Controls.Add(this.chkDO2);
            this.gbDO.Controls.Add(this.chkDO3);
            this.gbDO.Controls.Add(this.chkDO4);
            this.gbDO.Location = new System.Drawing.Point(150, 12);
            this.gbDO.Name = "gbDO";
            this.gbDO.Size = new System.Drawing.Size(125, 130);
            this.gbDO.Text = "Digital Outputs";
            // 
            // chkDO1
            // 
            this.chkDO1.Click += new System.EventHandler(this.chkDO_Click);
            this.chkDO1.Location = new System.Drawing.Point(15, 20);
            this.chkDO1.Name = "chkDO1";
            this.chkDO1.Size = new System.Drawing.Size(100, 20);
            this.chkDO1.Text = "DO1";
            // 
            // chkDO2
            // 
            this.chkDO2.Click += new System.EventHandler(this.chkDO_Click);
            this.chkDO2.Location = new System.Drawing.Point(15, 45);
            this.chkDO2.Name = "chkDO2";
            this.chkDO2.Size = new System.Drawing.Size(100, 20);
            this.chkDO2.Text = "DO2";
            // 
            // chkDO3
            // 
            this.chkDO3.Click += new System.EventHandler(this.chkDO_Click);
            this.chkDO3.Location = new System.Drawing.Point(15, 70);
            this.chkDO3.Name = "chkDO3";
            this.chkDO3.Size = new System.Drawing.Size(100, 20);
            this.chkDO3.Text = "DO3";
            // 
            // chkDO4
            // 
            this.chkDO4.Click += new System.EventHandler(this.chkDO_Click);
            this.chkDO4.Location = new System.Drawing.Point(15, 95);
            this.chkDO4.Name = "chkDO4";
            this.chkDO4.Size = new System.Drawing.Size(100, 20);
            this.chkDO4.Text = "DO4";
            // 
            // IOBackWork
            // 
            this.IOBackWork.WorkerReportsProgress = true;
            this.IOBackWork.DoWork += new System.ComponentModel.DoWorkEventHandler(this.IOBackWork_DoWork);
            this.IOBackWork.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.IOBackWork_ProgressChanged);
            // 
            // IO_Control
            // 
            this.ClientSize = new System.Drawing.Size(287, 154);
            this.Controls.Add(this.gbDO);
            this.Controls.Add(this.gbDI);
            this.Name = "IO_Control";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IO Monitor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IO_Control_FormClosing);
            this.Load += new System.EventHandler(this.IO_Control_Load);
            this.gbDI.ResumeLayout(false);
            this.gbDO.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbDI;
        private System.Windows.Forms.CheckBox chkDI1;
        private System.Windows.Forms.CheckBox chkDI2;
        private System.Windows.Forms.CheckBox chkDI3;
        private System.Windows.Forms.CheckBox chkDI4;
        private System.Windows.Forms.GroupBox gbDO;
        private System.Windows.Forms.CheckBox chkDO1;
        private System.Windows.Forms.CheckBox chkDO2;
        private System.Windows.Forms.CheckBox chkDO3;
        private System.Windows.Forms.CheckBox chkDO4;
        private System.ComponentModel.BackgroundWorker IOBackWork;
    }
}
