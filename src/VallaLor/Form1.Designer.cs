namespace VallaLor
{
    partial class Form1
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
            this.pbDownload = new System.Windows.Forms.ProgressBar();
            this.txtKb = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.txtUpdateFolder = new System.Windows.Forms.TextBox();
            this.lblUpdate = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSpeed = new System.Windows.Forms.TextBox();
            this.btnErrorStart = new System.Windows.Forms.Button();
            this.txtConnectError = new System.Windows.Forms.TextBox();
            this.lblConnectError = new System.Windows.Forms.Label();
            this.btnManualConnect = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlSearchUpdate = new System.Windows.Forms.Panel();
            this.pbPing = new System.Windows.Forms.PictureBox();
            this.pnlSearchUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPing)).BeginInit();
            this.SuspendLayout();
            // 
            // pbDownload
            // 
            this.pbDownload.Location = new System.Drawing.Point(10, 100);
            this.pbDownload.Name = "pbDownload";
            this.pbDownload.Size = new System.Drawing.Size(455, 23);
            this.pbDownload.TabIndex = 0;
            // 
            // txtKb
            // 
            this.txtKb.Location = new System.Drawing.Point(71, 144);
            this.txtKb.Name = "txtKb";
            this.txtKb.ReadOnly = true;
            this.txtKb.Size = new System.Drawing.Size(177, 20);
            this.txtKb.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 147);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Скачано:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Файл:";
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(54, 72);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(224, 20);
            this.txtFileName.TabIndex = 4;
            // 
            // txtUpdateFolder
            // 
            this.txtUpdateFolder.Location = new System.Drawing.Point(133, 280);
            this.txtUpdateFolder.Name = "txtUpdateFolder";
            this.txtUpdateFolder.Size = new System.Drawing.Size(259, 20);
            this.txtUpdateFolder.TabIndex = 6;
            this.txtUpdateFolder.Visible = false;
            // 
            // lblUpdate
            // 
            this.lblUpdate.AutoSize = true;
            this.lblUpdate.Location = new System.Drawing.Point(15, 283);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new System.Drawing.Size(110, 13);
            this.lblUpdate.TabIndex = 5;
            this.lblUpdate.Text = "Сервер обновлений:";
            this.lblUpdate.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(255, 147);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Скорость:";
            // 
            // txtSpeed
            // 
            this.txtSpeed.Location = new System.Drawing.Point(315, 144);
            this.txtSpeed.Name = "txtSpeed";
            this.txtSpeed.ReadOnly = true;
            this.txtSpeed.Size = new System.Drawing.Size(150, 20);
            this.txtSpeed.TabIndex = 7;
            // 
            // btnErrorStart
            // 
            this.btnErrorStart.Location = new System.Drawing.Point(20, 319);
            this.btnErrorStart.Name = "btnErrorStart";
            this.btnErrorStart.Size = new System.Drawing.Size(151, 42);
            this.btnErrorStart.TabIndex = 10;
            this.btnErrorStart.Text = "Запустить текущую версию программы";
            this.btnErrorStart.UseVisualStyleBackColor = true;
            this.btnErrorStart.Visible = false;
            this.btnErrorStart.Click += new System.EventHandler(this.BtnErrorStart_Click);
            // 
            // txtConnectError
            // 
            this.txtConnectError.Location = new System.Drawing.Point(11, 190);
            this.txtConnectError.Multiline = true;
            this.txtConnectError.Name = "txtConnectError";
            this.txtConnectError.ReadOnly = true;
            this.txtConnectError.Size = new System.Drawing.Size(449, 84);
            this.txtConnectError.TabIndex = 11;
            this.txtConnectError.Visible = false;
            // 
            // lblConnectError
            // 
            this.lblConnectError.AutoSize = true;
            this.lblConnectError.Location = new System.Drawing.Point(10, 174);
            this.lblConnectError.Name = "lblConnectError";
            this.lblConnectError.Size = new System.Drawing.Size(238, 13);
            this.lblConnectError.TabIndex = 12;
            this.lblConnectError.Text = "Ошибка соединения с сервером обновлений:";
            this.lblConnectError.Visible = false;
            // 
            // btnManualConnect
            // 
            this.btnManualConnect.Location = new System.Drawing.Point(241, 319);
            this.btnManualConnect.Name = "btnManualConnect";
            this.btnManualConnect.Size = new System.Drawing.Size(151, 42);
            this.btnManualConnect.TabIndex = 13;
            this.btnManualConnect.Text = "Подключиться еще раз";
            this.btnManualConnect.UseVisualStyleBackColor = true;
            this.btnManualConnect.Visible = false;
            this.btnManualConnect.Click += new System.EventHandler(this.BtnManualConnect_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(102, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Поиск обновлений";
            // 
            // pnlSearchUpdate
            // 
            this.pnlSearchUpdate.Controls.Add(this.pbPing);
            this.pnlSearchUpdate.Controls.Add(this.label4);
            this.pnlSearchUpdate.Location = new System.Drawing.Point(150, 12);
            this.pnlSearchUpdate.Name = "pnlSearchUpdate";
            this.pnlSearchUpdate.Size = new System.Drawing.Size(165, 40);
            this.pnlSearchUpdate.TabIndex = 15;
            // 
            // pbPing
            // 
            this.pbPing.Image = global::VallaLor.Properties.Resources.ajax_loader;
            this.pbPing.Location = new System.Drawing.Point(114, 3);
            this.pbPing.Name = "pbPing";
            this.pbPing.Size = new System.Drawing.Size(39, 33);
            this.pbPing.TabIndex = 15;
            this.pbPing.TabStop = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 380);
            this.Controls.Add(this.pnlSearchUpdate);
            this.Controls.Add(this.btnManualConnect);
            this.Controls.Add(this.lblConnectError);
            this.Controls.Add(this.txtConnectError);
            this.Controls.Add(this.btnErrorStart);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtSpeed);
            this.Controls.Add(this.txtUpdateFolder);
            this.Controls.Add(this.lblUpdate);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtKb);
            this.Controls.Add(this.pbDownload);
            this.Name = "Form1";
            this.ShowIcon = false;
            this.Text = "VallaLor";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.pnlSearchUpdate.ResumeLayout(false);
            this.pnlSearchUpdate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPing)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar pbDownload;
        private System.Windows.Forms.TextBox txtKb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.TextBox txtUpdateFolder;
        private System.Windows.Forms.Label lblUpdate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSpeed;
        private System.Windows.Forms.Button btnErrorStart;
        private System.Windows.Forms.TextBox txtConnectError;
        private System.Windows.Forms.Label lblConnectError;
        private System.Windows.Forms.Button btnManualConnect;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel pnlSearchUpdate;
        private System.Windows.Forms.PictureBox pbPing;
    }
}
