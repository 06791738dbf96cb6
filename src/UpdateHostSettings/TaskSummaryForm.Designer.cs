namespace UpdateHostSettings
{
    partial class TaskSummaryForm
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
            this.label1 = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelStation = new System.Windows.Forms.Label();
            this.labelProtocol = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelPrompt = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelLastUpdate = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelGatewayStatus = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelGroups = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelTaskSteps = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.labelTotalHosts = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.labelSuccessHosts = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.labelFailedHosts = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.labelInitHosts = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelMore = new System.Windows.Forms.LinkLabel();
            this.labelUpToDateHosts = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.labelUnsupportedHosts = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(89, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Task name:";
            // 
            // labelName
            // 
            this.labelName.AutoEllipsis = true;
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelName.Location = new System.Drawing.Point(155, 6);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(253, 20);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "labelName";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(86, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Task status:";
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(155, 54);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(253, 39);
            this.labelStatus.TabIndex = 3;
            this.labelStatus.Text = "labelStatus";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(64, 95);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Gateway station:";
            // 
            // labelStation
            // 
            this.labelStation.AutoSize = true;
            this.labelStation.Location = new System.Drawing.Point(155, 95);
            this.labelStation.Name = "labelStation";
            this.labelStation.Size = new System.Drawing.Size(62, 13);
            this.labelStation.TabIndex = 5;
            this.labelStation.Text = "labelStation";
            // 
            // labelProtocol
            // 
            this.labelProtocol.AutoSize = true;
            this.labelProtocol.Location = new System.Drawing.Point(155, 108);
            this.labelProtocol.Name = "labelProtocol";
            this.labelProtocol.Size = new System.Drawing.Size(68, 13);
            this.labelProtocol.TabIndex = 7;
            this.labelProtocol.Text = "labelProtocol";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(58, 108);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(93, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Gateway protocol:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(89, 121);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "User name:";
            // 
            // labelPrompt
            // 
            this.labelPrompt.AutoSize = true;
            this.labelPrompt.Location = new System.Drawing.Point(155, 121);
            this.labelPrompt.Name = "labelPrompt";
            this.labelPrompt.Size = new System.Drawing.Size(62, 13);
            this.labelPrompt.TabIndex = 9;
            this.labelPrompt.Text = "labelPrompt";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(82, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(68, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Last Update:";
            // 
            // labelLastUpdate
            // 
            this.labelLastUpdate.AutoSize = true;
            this.labelLastUpdate.Location = new System.Drawing.Point(155, 32);
            this.labelLastUpdate.Name = "labelLastUpdate";
            this.labelLastUpdate.Size = new System.Drawing.Size(84, 13);
            this.labelLastUpdate.TabIndex = 11;
            this.labelLastUpdate.Text = "labelLastUpdate";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(67, 134);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Gateway status:";
            // 
            // labelGatewayStatus
            // 
            this.labelGatewayStatus.Location = new System.Drawing.Point(154, 134);
            this.labelGatewayStatus.Name = "labelGatewayStatus";
            this.labelGatewayStatus.Size = new System.Drawing.Size(254, 42);
            this.labelGatewayStatus.TabIndex = 13;
            this.labelGatewayStatus.Text = "labelGatewayStatus";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(63, 186);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(87, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Gateway groups:";
            // 
            // labelGroups
            // 
            this.labelGroups.Location = new System.Drawing.Point(155, 186);
            this.labelGroups.Name = "labelGroups";
            this.labelGroups.Size = new System.Drawing.Size(253, 101);
            this.labelGroups.TabIndex = 15;
            this.labelGroups.Text = "labelGroups";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(87, 296);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 13);
            this.label9.TabIndex = 16;
            this.label9.Text = "Task Steps:";
            // 
            // labelTaskSteps
            // 
            this.labelTaskSteps.AutoSize = true;
            this.labelTaskSteps.Location = new System.Drawing.Point(155, 296);
            this.labelTaskSteps.Name = "labelTaskSteps";
            this.labelTaskSteps.Size = new System.Drawing.Size(80, 13);
            this.labelTaskSteps.TabIndex = 17;
            this.labelTaskSteps.Text = "labelTaskSteps";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(117, 404);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(34, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "Total:";
            // 
            // labelTotalHosts
            // 
            this.labelTotalHosts.AutoSize = true;
            this.labelTotalHosts.Location = new System.Drawing.Point(155, 404);
            this.labelTotalHosts.Name = "labelTotalHosts";
            this.labelTotalHosts.Size = new System.Drawing.Size(80, 13);
            this.labelTotalHosts.TabIndex = 19;
            this.labelTotalHosts.Text = "labelTotalHosts";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(11, 339);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(139, 13);
            this.label11.TabIndex = 20;
            this.label11.Text = "Hosts successfully updated:";
            // 
            // labelSuccessHosts
            // 
            this.labelSuccessHosts.AutoSize = true;
            this.labelSuccessHosts.Location = new System.Drawing.Point(155, 339);
            this.labelSuccessHosts.Name = "labelSuccessHosts";
            this.labelSuccessHosts.Size = new System.Drawing.Size(97, 13);
            this.labelSuccessHosts.TabIndex = 21;
            this.labelSuccessHosts.Text = "labelSuccessHosts";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(37, 352);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(113, 13);
            this.label12.TabIndex = 22;
            this.label12.Text = "Hosts failed to update:";
            // 
            // labelFailedHosts
            // 
            this.labelFailedHosts.AutoSize = true;
            this.labelFailedHosts.Location = new System.Drawing.Point(155, 352);
            this.labelFailedHosts.Name = "labelFailedHosts";
            this.labelFailedHosts.Size = new System.Drawing.Size(84, 13);
            this.labelFailedHosts.TabIndex = 23;
            this.labelFailedHosts.Text = "labelFailedHosts";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(27, 391);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(122, 13);
            this.label13.TabIndex = 24;
            this.label13.Text = "Hosts not yet attempted:";
            // 
            // labelInitHosts
            // 
            this.labelInitHosts.AutoSize = true;
            this.labelInitHosts.Location = new System.Drawing.Point(155, 391);
            this.labelInitHosts.Name = "labelInitHosts";
            this.labelInitHosts.Size = new System.Drawing.Size(70, 13);
            this.labelInitHosts.TabIndex = 25;
            this.labelInitHosts.Text = "labelInitHosts";
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(172, 439);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(80, 25);
            this.buttonClose.TabIndex = 27;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // labelMore
            // 
            this.labelMore.AutoSize = true;
            this.labelMore.Location = new System.Drawing.Point(57, 198);
            this.labelMore.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMore.Name = "labelMore";
            this.labelMore.Size = new System.Drawing.Size(95, 13);
            this.labelMore.TabIndex = 29;
            this.labelMore.TabStop = true;
            this.labelMore.Text = "< click for details >";
            this.labelMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelMore_LinkClicked);
            // 
            // labelUpToDateHosts
            // 
            this.labelUpToDateHosts.AutoSize = true;
            this.labelUpToDateHosts.Location = new System.Drawing.Point(155, 365);
            this.labelUpToDateHosts.Name = "labelUpToDateHosts";
            this.labelUpToDateHosts.Size = new System.Drawing.Size(106, 13);
            this.labelUpToDateHosts.TabIndex = 31;
            this.labelUpToDateHosts.Text = "labelUpToDateHosts";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(24, 365);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(125, 13);
            this.label15.TabIndex = 30;
            this.label15.Text = "Hosts already up to date:";
            // 
            // labelUnsupportedHosts
            // 
            this.labelUnsupportedHosts.AutoSize = true;
            this.labelUnsupportedHosts.Location = new System.Drawing.Point(155, 378);
            this.labelUnsupportedHosts.Name = "labelUnsupportedHosts";
            this.labelUnsupportedHosts.Size = new System.Drawing.Size(117, 13);
            this.labelUnsupportedHosts.TabIndex = 33;
            this.labelUnsupportedHosts.Text = "labelUnsupportedHosts";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(45, 378);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(105, 13);
            this.label16.TabIndex = 32;
            this.label16.Text = "Hosts not supported:";
            // 
            // TaskSummaryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 491);
            this.Controls.Add(this.labelUnsupportedHosts);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.labelUpToDateHosts);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.labelMore);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelInitHosts);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.labelFailedHosts);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.labelSuccessHosts);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.labelTotalHosts);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.labelTaskSteps);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.labelGroups);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labelGatewayStatus);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labelLastUpdate);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.labelPrompt);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labelProtocol);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labelStation);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskSummaryForm";
            this.Text = "Task Summary";
            this.Load += new System.EventHandler(this.TaskSummaryForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelStation;
        private System.Windows.Forms.Label labelProtocol;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelPrompt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelLastUpdate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelGatewayStatus;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labelGroups;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelTaskSteps;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label labelTotalHosts;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label labelSuccessHosts;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label labelFailedHosts;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label labelInitHosts;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.LinkLabel labelMore;
        private System.Windows.Forms.Label labelUpToDateHosts;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label labelUnsupportedHosts;
        private System.Windows.Forms.Label label16;
    }
}
