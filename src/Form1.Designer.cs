namespace TempAmb
{
    partial class Form1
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
            this.rbEmitter = new System.Windows.Forms.RadioButton();
            this.rbTemperature = new System.Windows.Forms.RadioButton();
            this.rbAmbient = new System.Windows.Forms.RadioButton();
            this.btnOpen = new System.Windows.Forms.Button();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblExpOff = new System.Windows.Forms.Label();
            this.nudExpOff = new System.Windows.Forms.NumericUpDown();
            this.chkForceExp = new System.Windows.Forms.CheckBox();
            this.nudForceExp = new System.Windows.Forms.NumericUpDown();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.txtResults = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudExpOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudForceExp)).BeginInit();
            this.SuspendLayout();
            // 
            // rbEmitter
            // 
            this.rbEmitter.AutoSize = true;
            this.rbEmitter.Checked = true;
            this.rbEmitter.Location = new System.Drawing.Point(12, 12);
            this.rbEmitter.Name = "rbEmitter";
            this.rbEmitter.Size = new System.Drawing.Size(140, 17);
            this.rbEmitter.TabIndex = 0;
            this.rbEmitter.TabStop = true;
            this.rbEmitter.Text = "Emitter voltage (E1)";
            this.rbEmitter.CheckedChanged += new System.EventHandler(this.rbMode_CheckedChanged);
            // 
            // rbTemperature
            // 
            this.rbTemperature.AutoSize = true;
            this.rbTemperature.Location = new System.Drawing.Point(12, 35);
            this.rbTemperature.Name = "rbTemperature";
            this.rbTemperature.Size = new System.Drawing.Size(140, 17);
            this.rbTemperature.TabIndex = 1;
            this.rbTemperature.Text = "Temperature (E2)";
            this.rbTemperature.CheckedChanged += new System.EventHandler(this.rbMode_CheckedChanged);
            // 
            // rbAmbient
            // 
            this.rbAmbient.AutoSize = true;
            this.rbAmbient.Location = new System.Drawing.Point(12, 58);
            this.rbAmbient.Name = "rbAmbient";
            this.rbAmbient.Size = new System.Drawing.Size(140, 17);
            this.rbAmbient.TabIndex = 2;
            this.rbAmbient.Text = "Ambient light (E3)";
            this.rbAmbient.CheckedChanged += new System.EventHandler(this.rbMode_CheckedChanged);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(12, 86);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(100, 23);
            this.btnOpen.TabIndex = 3;
            this.btnOpen.Text = "Open File...";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(120, 91);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(0, 13);
            // 
            // lblExpOff
            // 
            this.lblExpOff.AutoSize = true;
            this.lblExpOff.Location = new System.Drawing.Point(12, 122);
            this.lblExpOff.Name = "lblExpOff";
            this.lblExpOff.Size = new System.Drawing.Size(100, 13);
            this.lblExpOff.Text = "Exponent offset:";
            // 
            // nudExpOff
            // 
            this.nudExpOff.Location = new System.Drawing.Point(130, 120);
            this.nudExpOff.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.nudExpOff.Name = "nudExpOff";
            this.nudExpOff.Size = new System.Drawing.Size(60, 20);
            this.nudExpOff.TabIndex = 4;
            // 
            // chkForceExp
            // 
            this.chkForceExp.AutoSize = true;
            this.chkForceExp.Location = new System.Drawing.Point(12, 150);
            this.chkForceExp.Name = "chkForceExp";
            this.chkForceExp.Size = new System.Drawing.Size(110, 17);
            this.chkForceExp.TabIndex = 5;
            this.chkForceExp.Text = "Force exponent";
            // 
            // nudForceExp
            // 
            this.nudForceExp.Location = new System.Drawing.Point(130, 148);
            this.nudForceExp.Maximum = new decimal(new int[] { 19, 0, 0, 0 });
            this.nudForceExp.Name = "nudForceExp";
            this.nudForceExp.Size = new System.Drawing.Size(60, 20);
            this.nudForceExp.TabIndex = 6;
            // 
            // btnCalculate
            // 
            this.btnCalculate.Enabled = false;
            this.btnCalculate.Location = new System.Drawing.Point(12, 178);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(100, 23);
            this.btnCalculate.TabIndex = 7;
            this.btnCalculate.Text = "Calculate";
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // txtResults
            // 
            this.txtResults.Location = new System.Drawing.Point(12, 210);
            this.txtResults.Multiline = true;
            this.txtResults.Name = "txtResults";
            this.txtResults.ReadOnly = true;
            this.txtResults.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResults.Size = new System.Drawing.Size(420, 220);
            this.txtResults.TabIndex = 8;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 442);
            this.Controls.Add(this.rbEmitter);
            this.Controls.Add(this.rbTemperature);
            this.Controls.Add(this.rbAmbient);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.lblExpOff);
            this.Controls.Add(this.nudExpOff);
            this.Controls.Add(this.chkForceExp);
            this.Controls.Add(this.nudForceExp);
            this.Controls.Add(this.btnCalculate);
            this.Controls.Add(this.txtResults);
            this.Name = "Form1";
            this.Text = "TempAmb";
            ((System.ComponentModel.ISupportInitialize)(this.nudExpOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudForceExp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbEmitter;
        private System.Windows.Forms.RadioButton rbTemperature;
        private System.Windows.Forms.RadioButton rbAmbient;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Label lblExpOff;
        private System.Windows.Forms.NumericUpDown nudExpOff;
        private System.Windows.Forms.CheckBox chkForceExp;
        private System.Windows.Forms.NumericUpDown nudForceExp;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.TextBox txtResults;
    }
}
