namespace ZC_Word_Plugin.Forms
{
    partial class ProxySettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.CheckBox CheckBoxEnableProxy;
        private System.Windows.Forms.Label LabelUpdateAlert;
        internal System.Windows.Forms.TextBox TextDomain;
        
        internal System.Windows.Forms.Label LblDomain;
        internal System.Windows.Forms.TextBox TextBoxUsername;
        internal System.Windows.Forms.Label LblUsername;
        internal System.Windows.Forms.Label LblHost;
        internal System.Windows.Forms.TextBox TextBoxHost;
        internal System.Windows.Forms.Label LblPassword;
        internal System.Windows.Forms.Label LblPort;
        internal System.Windows.Forms.TextBox TextBoxPort;
        internal System.Windows.Forms.TextBox TextBoxPassword;
        private System.Windows.Forms.Button ButtonSave;
        private System.Windows.Forms.Button ButtonCancel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProxySettings));
            this.CheckBoxEnableProxy = new System.Windows.Forms.CheckBox();
            this.LabelUpdateAlert = new System.Windows.Forms.Label();
            this.TextDomain = new System.Windows.Forms.TextBox();
            this.LblDomain = new System.Windows.Forms.Label();
            this.TextBoxUsername = new System.Windows.Forms.TextBox();
            this.LblUsername = new System.Windows.Forms.Label();
            this.LblHost = new System.Windows.Forms.Label();
            this.TextBoxHost = new System.Windows.Forms.TextBox();
            this.LblPassword = new System.Windows.Forms.Label();
            this.LblPort = new System.Windows.Forms.Label();
            this.TextBoxPort = new System.Windows.Forms.TextBox();
            this.TextBoxPassword = new System.Windows.Forms.TextBox();
            this.ButtonSave = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // CheckBoxEnableProxy
            // 
            this.CheckBoxEnableProxy.AutoSize = true;
            this.CheckBoxEnableProxy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CheckBoxEnableProxy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CheckBoxEnableProxy.Location = new System.Drawing.Point(6, 9);
            this.CheckBoxEnableProxy.Name = "CheckBoxEnableProxy";
            this.CheckBoxEnableProxy.Size = new System.Drawing.Size(77, 17);
            this.CheckBoxEnableProxy.TabIndex = 0;
            this.CheckBoxEnableProxy.Text = "checkBox1";
            this.CheckBoxEnableProxy.UseVisualStyleBackColor = true;
            this.CheckBoxEnableProxy.CheckedChanged += new System.EventHandler(this.CheckBoxEnableProxy_CheckedChanged);
            // 
            // LabelUpdateAlert
            // 
            this.LabelUpdateAlert.AutoSize = true;
            this.LabelUpdateAlert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelUpdateAlert.Location = new System.Drawing.Point(186, 4);
            this.LabelUpdateAlert.Name = "LabelUpdateAlert";
            this.LabelUpdateAlert.Size = new System.Drawing.Size(35, 13);
            this.LabelUpdateAlert.TabIndex = 1;
            this.LabelUpdateAlert.Text = "label1";
            this.LabelUpdateAlert.Visible = false;
            // 
            // TextDomain
            // 
            this.TextDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextDomain.Enabled = false;
            this.TextDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextDomain.Location = new System.Drawing.Point(70, 108);
            this.TextDomain.Name = "TextDomain";
            this.TextDomain.ShortcutsEnabled = false;
            this.TextDomain.Size = new System.Drawing.Size(100, 21);
            this.TextDomain.TabIndex = 58;
            // 
            // LblDomain
            // 
            this.LblDomain.Enabled = false;
            this.LblDomain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblDomain.Location = new System.Drawing.Point(3, 111);
            this.LblDomain.Name = "LblDomain";
            this.LblDomain.Size = new System.Drawing.Size(76, 18);
            this.LblDomain.TabIndex = 59;
            this.LblDomain.Text = "Domain";
            // 
            // TextBoxUsername
            // 
            this.TextBoxUsername.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextBoxUsername.Enabled = false;
            this.TextBoxUsername.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxUsername.Location = new System.Drawing.Point(70, 74);
            this.TextBoxUsername.Name = "TextBoxUsername";
            this.TextBoxUsername.ShortcutsEnabled = false;
            this.TextBoxUsername.Size = new System.Drawing.Size(100, 21);
            this.TextBoxUsername.TabIndex = 55;
            // 
            // LblUsername
            // 
            this.LblUsername.Enabled = false;
            this.LblUsername.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblUsername.Location = new System.Drawing.Point(3, 77);
            this.LblUsername.Name = "LblUsername";
            this.LblUsername.Size = new System.Drawing.Size(76, 18);
            this.LblUsername.TabIndex = 57;
            this.LblUsername.Text = "Username";
            // 
            // LblHost
            // 
            this.LblHost.Enabled = false;
            this.LblHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblHost.Location = new System.Drawing.Point(3, 41);
            this.LblHost.Name = "LblHost";
            this.LblHost.Size = new System.Drawing.Size(53, 18);
            this.LblHost.TabIndex = 56;
            this.LblHost.Text = "Host";
            // 
            // TextBoxHost
            // 
            this.TextBoxHost.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextBoxHost.Enabled = false;
            this.TextBoxHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxHost.Location = new System.Drawing.Point(70, 39);
            this.TextBoxHost.Name = "TextBoxHost";
            this.TextBoxHost.Size = new System.Drawing.Size(100, 21);
            this.TextBoxHost.TabIndex = 54;
            // 
            // LblPassword
            // 
            this.LblPassword.Enabled = false;
            this.LblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblPassword.Location = new System.Drawing.Point(178, 79);
            this.LblPassword.Name = "LblPassword";
            this.LblPassword.Size = new System.Drawing.Size(65, 18);
            this.LblPassword.TabIndex = 63;
            this.LblPassword.Text = "Password";
            // 
            // LblPort
            // 
            this.LblPort.Enabled = false;
            this.LblPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblPort.Location = new System.Drawing.Point(178, 43);
            this.LblPort.Name = "LblPort";
            this.LblPort.Size = new System.Drawing.Size(47, 18);
            this.LblPort.TabIndex = 62;
            this.LblPort.Text = "Port";
            // 
            // TextBoxPort
            // 
            this.TextBoxPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextBoxPort.Enabled = false;
            this.TextBoxPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxPort.Location = new System.Drawing.Point(245, 41);
            this.TextBoxPort.Name = "TextBoxPort";
            this.TextBoxPort.Size = new System.Drawing.Size(29, 21);
            this.TextBoxPort.TabIndex = 60;
            // 
            // TextBoxPassword
            // 
            this.TextBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextBoxPassword.Enabled = false;
            this.TextBoxPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxPassword.Location = new System.Drawing.Point(245, 76);
            this.TextBoxPassword.Name = "TextBoxPassword";
            this.TextBoxPassword.Size = new System.Drawing.Size(100, 21);
            this.TextBoxPassword.TabIndex = 61;
            this.TextBoxPassword.UseSystemPasswordChar = true;
            // 
            // ButtonSave
            // 
            this.ButtonSave.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.ButtonSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonSave.ForeColor = System.Drawing.SystemColors.Window;
            this.ButtonSave.Location = new System.Drawing.Point(181, 111);
            this.ButtonSave.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ButtonSave.Name = "ButtonSave";
            this.ButtonSave.Size = new System.Drawing.Size(80, 32);
            this.ButtonSave.TabIndex = 64;
            this.ButtonSave.Text = "button1";
            this.ButtonSave.UseVisualStyleBackColor = false;
            this.ButtonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.BackColor = System.Drawing.Color.Silver;
            this.ButtonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonCancel.ForeColor = System.Drawing.SystemColors.Window;
            this.ButtonCancel.Location = new System.Drawing.Point(272, 111);
            this.ButtonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(80, 32);
            this.ButtonCancel.TabIndex = 65;
            this.ButtonCancel.Text = "button1";
            this.ButtonCancel.UseVisualStyleBackColor = false;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ProxySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 149);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonSave);
            this.Controls.Add(this.LblPassword);
            this.Controls.Add(this.LblPort);
            this.Controls.Add(this.TextBoxPort);
            this.Controls.Add(this.TextBoxPassword);
            this.Controls.Add(this.TextDomain);
            this.Controls.Add(this.LblDomain);
            this.Controls.Add(this.TextBoxUsername);
            this.Controls.Add(this.LblUsername);
            this.Controls.Add(this.LblHost);
            this.Controls.Add(this.TextBoxHost);
            this.Controls.Add(this.LabelUpdateAlert);
            this.Controls.Add(this.CheckBoxEnableProxy);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ProxySettings";
            this.Text = "ProxySettings";
            this.Load += new System.EventHandler(this.ProxySettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
