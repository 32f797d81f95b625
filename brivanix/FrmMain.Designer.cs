namespace brivanix
{
    partial class FrmMain
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.btn_runserver = new System.Windows.Forms.Button();
            this.btn_openbrowser = new System.Windows.Forms.Button();
            this.BtnClose = new System.Windows.Forms.Button();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.chb_ServerIsRunnning = new System.Windows.Forms.CheckBox();
            this.timer_CheckServer = new System.Windows.Forms.Timer(this.components);
            this.btn_StopApplication = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_runserver
            // 
            this.btn_runserver.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_runserver.Location = new System.Drawing.Point(79, 102);
            this.btn_runserver.Margin = new System.Windows.Forms.Padding(4);
            this.btn_runserver.Name = "btn_runserver";
            this.btn_runserver.Size = new System.Drawing.Size(373, 68);
            this.btn_runserver.TabIndex = 0;
            this.btn_runserver.Text = "Spustit BRARERIX server";
            this.btn_runserver.UseVisualStyleBackColor = true;
            this.btn_runserver.Click += new System.EventHandler(this.btn_runserver_Click);
            // 
            // btn_openbrowser
            // 
            this.btn_openbrowser.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_openbrowser.Location = new System.Drawing.Point(476, 102);
            this.btn_openbrowser.Margin = new System.Windows.Forms.Padding(4);
            this.btn_openbrowser.Name = "btn_openbrowser";
            this.btn_openbrowser.Size = new System.Drawing.Size(373, 68);
            this.btn_openbrowser.TabIndex = 1;
            this.btn_openbrowser.Text = "Otevřít prohlížeč";
            this.btn_openbrowser.UseVisualStyleBackColor = true;
            this.btn_openbrowser.Click += new System.EventHandler(this.btn_openbrowser_Click);
            // 
            // BtnClose
            // 
            this.BtnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnClose.Location = new System.Drawing.Point(476, 387);
            this.BtnClose.Margin = new System.Windows.Forms.Padding(4);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(373, 65);
            this.BtnClose.TabIndex = 3;
            this.BtnClose.Text = "Ukončit";
            this.BtnClose.UseVisualStyleBackColor = true;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // chb_ServerIsRunnning
            // 
            this.chb_ServerIsRunnning.AutoSize = true;
            this.chb_ServerIsRunnning.CausesValidation = false;
            this.chb_ServerIsRunnning.Enabled = false;
            this.chb_ServerIsRunnning.FlatAppearance.CheckedBackColor = System.Drawing.Color.Lime;
            this.chb_ServerIsRunnning.Location = new System.Drawing.Point(520, 207);
            this.chb_ServerIsRunnning.Margin = new System.Windows.Forms.Padding(4);
            this.chb_ServerIsRunnning.Name = "chb_ServerIsRunnning";
            this.chb_ServerIsRunnning.Size = new System.Drawing.Size(278, 44);
            this.chb_ServerIsRunnning.TabIndex = 4;
            this.chb_ServerIsRunnning.TabStop = false;
            this.chb_ServerIsRunnning.Text = "Server je spuštěný";
            this.chb_ServerIsRunnning.UseVisualStyleBackColor = true;
            this.chb_ServerIsRunnning.CheckedChanged += new System.EventHandler(this.ChbServerRunnning_CheckedChanged);
            // 
            // timer_CheckServer
            // 
            this.timer_CheckServer.Interval = 5000;
            this.timer_CheckServer.Tick += new System.EventHandler(this.timer_CheckServer_Tick);
            // 
            // btn_StopApplication
            // 
            this.btn_StopApplication.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_StopApplication.Location = new System.Drawing.Point(79, 196);
            this.btn_StopApplication.Margin = new System.Windows.Forms.Padding(4);
            this.btn_StopApplication.Name = "btn_StopApplication";
            this.btn_StopApplication.Size = new System.Drawing.Size(373, 65);
            this.btn_StopApplication.TabIndex = 5;
            this.btn_StopApplication.Text = "Zastavit BRARERIX server";
            this.btn_StopApplication.UseVisualStyleBackColor = true;
            this.btn_StopApplication.Click += new System.EventHandler(this.btn_StopApplication_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 40F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 488);
            this.Controls.Add(this.btn_StopApplication);
            this.Controls.Add(this.chb_ServerIsRunnning);
            this.Controls.Add(this.BtnClose);
            this.Controls.Add(this.btn_openbrowser);
            this.Controls.Add(this.btn_runserver);
            this.Font = new System.Drawing.Font("Segoe UI", 10.875F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FrmMain";
            this.Text = "BRARERIX - Raketa";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btn_runserver;
        private System.Windows.Forms.Button btn_openbrowser;
        private System.Windows.Forms.Button BtnClose;
        private System.Windows.Forms.BindingSource bindingSource1;
        private System.Windows.Forms.CheckBox chb_ServerIsRunnning;
        private System.Windows.Forms.Timer timer_CheckServer;
        private System.Windows.Forms.Button btn_StopApplication;
    }
}
