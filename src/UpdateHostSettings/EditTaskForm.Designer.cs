namespace UpdateHostSettings
{
    partial class EditTaskForm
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
            this.panelWizardButtons = new System.Windows.Forms.Panel();
            this.buttonTaskHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.panelTaskName = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.radioTypeBoth = new System.Windows.Forms.RadioButton();
            this.radioTypeUpdate = new System.Windows.Forms.RadioButton();
            this.radioTypeInstall = new System.Windows.Forms.RadioButton();
            this.textBoxTaskName = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.panelGateway = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelConnectAsNote = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.radioAccountSpecificUser = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.radioAccountDefault = new System.Windows.Forms.RadioButton();
            this.labelVerifyProgress = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxProtocol = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxStation = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelStepJson = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.labelJsonHelp = new System.Windows.Forms.Label();
            this.labelLastMessageJson = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonBrowseJson = new System.Windows.Forms.Button();
            this.textBoxJson = new System.Windows.Forms.TextBox();
            this.panelStepMsi = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.label64BitVersion = new System.Windows.Forms.Label();
            this.label32BitVersion = new System.Windows.Forms.Label();
            this.textbox64BitImage = new System.Windows.Forms.TextBox();
            this.textbox32BitImage = new System.Windows.Forms.TextBox();
            this.buttonBrowse64 = new System.Windows.Forms.Button();
            this.label64 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.labelLastMessageMsi = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.buttonBrowse32 = new System.Windows.Forms.Button();
            this.panelGroups = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.checkedListBoxGroups = new System.Windows.Forms.CheckedListBox();
            this.labelLastMessageGroups = new System.Windows.Forms.Label();
            this.labelAccountTypeMaster = new System.Windows.Forms.Label();
            this.labelGroupsDesc = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.treeViewGroups = new UpdateHostSettings.UHSTreeView();
            this.panelWizardButtons.SuspendLayout();
            this.panelTaskName.SuspendLayout();
            this.panelGateway.SuspendLayout();
            this.panelStepJson.SuspendLayout();
            this.panelStepMsi.SuspendLayout();
            this.panelGroups.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWizardButtons
            // 
            this.panelWizardButtons.Controls.Add(this.buttonTaskHelp);
            this.panelWizardButtons.Controls.Add(this.buttonCancel);
            this.panelWizardButtons.Controls.Add(this.buttonNext);
            this.panelWizardButtons.Controls.Add(this.buttonBack);
            this.panelWizardButtons.Location = new System.Drawing.Point(0, 281);
            this.panelWizardButtons.Name = "panelWizardButtons";
            this.panelWizardButtons.Size = new System.Drawing.Size(569, 38);
            this.panelWizardButtons.TabIndex = 0;
            // 
            // buttonTaskHelp
            // 
            this.buttonTaskHelp.Location = new System.Drawing.Point(11, 8);
            this.buttonTaskHelp.Name = "buttonTaskHelp";
            this.buttonTaskHelp.Size = new System.Drawing.Size(80, 25);
            this.buttonTaskHelp.TabIndex = 3;
            this.buttonTaskHelp.Text = "Help";
            this.buttonTaskHelp.UseVisualStyleBackColor = true;
            this.buttonTaskHelp.Click += new System.EventHandler(this.buttonTaskHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(478, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(393, 8);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(80, 25);
            this.buttonNext.TabIndex = 1;
            this.buttonNext.Text = "Next >";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new System.Drawing.Point(307, 8);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(80, 25);
            this.buttonBack.TabIndex = 0;
            this.buttonBack.Text = "< Back";
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // panelTaskName
            // 
            this.panelTaskName.Controls.Add(this.label14);
            this.panelTaskName.Controls.Add(this.label13);
            this.panelTaskName.Controls.Add(this.radioTypeBoth);
            this.panelTaskName.Controls.Add(this.radioTypeUpdate);
            this.panelTaskName.Controls.Add(this.radioTypeInstall);
            this.panelTaskName.Controls.Add(this.textBoxTaskName);
            this.panelTaskName.Controls.Add(this.label16);
            this.panelTaskName.Location = new System.Drawing.Point(0, 0);
            this.panelTaskName.Name = "panelTaskName";
            this.panelTaskName.Size = new System.Drawing.Size(564, 269);
            this.panelTaskName.TabIndex = 15;
            this.panelTaskName.EnabledChanged += new System.EventHandler(this.panelTaskName_EnabledChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(91, 114);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(57, 13);
            this.label14.TabIndex = 21;
            this.label14.Text = "Task type:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(8, 8);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(235, 25);
            this.label13.TabIndex = 20;
            this.label13.Text = "Task Name and Type";
            // 
            // radioTypeBoth
            // 
            this.radioTypeBoth.AutoSize = true;
            this.radioTypeBoth.Location = new System.Drawing.Point(150, 159);
            this.radioTypeBoth.Name = "radioTypeBoth";
            this.radioTypeBoth.Size = new System.Drawing.Size(196, 17);
            this.radioTypeBoth.TabIndex = 4;
            this.radioTypeBoth.TabStop = true;
            this.radioTypeBoth.Text = "Install Upgrade and Update Settings";
            this.radioTypeBoth.UseVisualStyleBackColor = true;
            this.radioTypeBoth.CheckedChanged += new System.EventHandler(this.radioTypeBoth_CheckedChanged);
            // 
            // radioTypeUpdate
            // 
            this.radioTypeUpdate.AutoSize = true;
            this.radioTypeUpdate.Location = new System.Drawing.Point(150, 115);
            this.radioTypeUpdate.Name = "radioTypeUpdate";
            this.radioTypeUpdate.Size = new System.Drawing.Size(125, 17);
            this.radioTypeUpdate.TabIndex = 2;
            this.radioTypeUpdate.TabStop = true;
            this.radioTypeUpdate.Text = "Update Settings Only";
            this.radioTypeUpdate.UseVisualStyleBackColor = true;
            this.radioTypeUpdate.CheckedChanged += new System.EventHandler(this.radioTypeUpdate_CheckedChanged);
            // 
            // radioTypeInstall
            // 
            this.radioTypeInstall.AutoSize = true;
            this.radioTypeInstall.Location = new System.Drawing.Point(150, 137);
            this.radioTypeInstall.Name = "radioTypeInstall";
            this.radioTypeInstall.Size = new System.Drawing.Size(120, 17);
            this.radioTypeInstall.TabIndex = 3;
            this.radioTypeInstall.TabStop = true;
            this.radioTypeInstall.Text = "Install Upgrade Only";
            this.radioTypeInstall.UseVisualStyleBackColor = true;
            this.radioTypeInstall.CheckedChanged += new System.EventHandler(this.radioTypeInstall_CheckedChanged);
            // 
            // textBoxTaskName
            // 
            this.textBoxTaskName.Location = new System.Drawing.Point(148, 60);
            this.textBoxTaskName.Name = "textBoxTaskName";
            this.textBoxTaskName.Size = new System.Drawing.Size(361, 20);
            this.textBoxTaskName.TabIndex = 1;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(84, 62);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(63, 13);
            this.label16.TabIndex = 0;
            this.label16.Text = "Task name:";
            // 
            // panelGateway
            // 
            this.panelGateway.Controls.Add(this.label1);
            this.panelGateway.Controls.Add(this.labelConnectAsNote);
            this.panelGateway.Controls.Add(this.label6);
            this.panelGateway.Controls.Add(this.textBoxUsername);
            this.panelGateway.Controls.Add(this.radioAccountSpecificUser);
            this.panelGateway.Controls.Add(this.label5);
            this.panelGateway.Controls.Add(this.radioAccountDefault);
            this.panelGateway.Controls.Add(this.labelVerifyProgress);
            this.panelGateway.Controls.Add(this.comboBoxPort);
            this.panelGateway.Controls.Add(this.label4);
            this.panelGateway.Controls.Add(this.comboBoxProtocol);
            this.panelGateway.Controls.Add(this.label3);
            this.panelGateway.Controls.Add(this.textBoxStation);
            this.panelGateway.Controls.Add(this.label2);
            this.panelGateway.Location = new System.Drawing.Point(0, 0);
            this.panelGateway.Name = "panelGateway";
            this.panelGateway.Size = new System.Drawing.Size(564, 269);
            this.panelGateway.TabIndex = 1;
            this.panelGateway.EnabledChanged += new System.EventHandler(this.panelGateway_EnabledChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(429, 25);
            this.label1.TabIndex = 15;
            this.label1.Text = "Gateway Server Connection Information";
            // 
            // labelConnectAsNote
            // 
            this.labelConnectAsNote.Location = new System.Drawing.Point(40, 196);
            this.labelConnectAsNote.Name = "labelConnectAsNote";
            this.labelConnectAsNote.Size = new System.Drawing.Size(508, 29);
            this.labelConnectAsNote.TabIndex = 14;
            this.labelConnectAsNote.Text = "Hint: Use the Gateway service account username for guaranteed access to all Hosts. Otherwise, use the domain Administrator account to access all Hosts within a domain.";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(203, 168);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "User name:";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(269, 165);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(264, 20);
            this.textBoxUsername.TabIndex = 7;
            this.textBoxUsername.TextChanged += new System.EventHandler(this.textBoxUsername_TextChanged);
            // 
            // radioAccountSpecificUser
            // 
            this.radioAccountSpecificUser.AutoSize = true;
            this.radioAccountSpecificUser.Location = new System.Drawing.Point(189, 147);
            this.radioAccountSpecificUser.Name = "radioAccountSpecificUser";
            this.radioAccountSpecificUser.Size = new System.Drawing.Size(158, 17);
            this.radioAccountSpecificUser.TabIndex = 6;
            this.radioAccountSpecificUser.TabStop = true;
            this.radioAccountSpecificUser.Text = "Use the following username:";
            this.radioAccountSpecificUser.UseVisualStyleBackColor = true;
            this.radioAccountSpecificUser.CheckedChanged += new System.EventHandler(this.radioAccountSpecificUser_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(94, 127);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(64, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Connect as:";
            // 
            // radioAccountDefault
            // 
            this.radioAccountDefault.AutoSize = true;
            this.radioAccountDefault.Location = new System.Drawing.Point(189, 125);
            this.radioAccountDefault.Name = "radioAccountDefault";
            this.radioAccountDefault.Size = new System.Drawing.Size(139, 17);
            this.radioAccountDefault.TabIndex = 5;
            this.radioAccountDefault.TabStop = true;
            this.radioAccountDefault.Text = "Use logged-in username";
            this.radioAccountDefault.UseVisualStyleBackColor = true;
            this.radioAccountDefault.CheckedChanged += new System.EventHandler(this.radioAccountDefault_CheckedChanged);
            // 
            // labelVerifyProgress
            // 
            this.labelVerifyProgress.Location = new System.Drawing.Point(40, 234);
            this.labelVerifyProgress.Name = "labelVerifyProgress";
            this.labelVerifyProgress.Size = new System.Drawing.Size(493, 26);
            this.labelVerifyProgress.TabIndex = 8;
            this.labelVerifyProgress.Text = "[ connect progress message goes here ]";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Items.AddRange(new object[] {
            "<Standard>",
            "2303"});
            this.comboBoxPort.Location = new System.Drawing.Point(307, 86);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(87, 21);
            this.comboBoxPort.TabIndex = 4;
            this.comboBoxPort.TextUpdate += new System.EventHandler(this.comboBoxPort_TextUpdate);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(273, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Port:";
            // 
            // comboBoxProtocol
            // 
            this.comboBoxProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProtocol.FormattingEnabled = true;
            this.comboBoxProtocol.Items.AddRange(new object[] {
            "SSL",
            "TCP/IP",
            "UDP/IP",
            "WS",
            "WSS"});
            this.comboBoxProtocol.Location = new System.Drawing.Point(192, 85);
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.comboBoxProtocol.Size = new System.Drawing.Size(62, 21);
            this.comboBoxProtocol.TabIndex = 3;
            this.comboBoxProtocol.SelectionChangeCommitted += new System.EventHandler(this.comboBoxProtocol_SelectionChangeCommitted);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(95, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Gateway protocol:";
            // 
            // textBoxStation
            // 
            this.textBoxStation.Location = new System.Drawing.Point(192, 51);
            this.textBoxStation.Name = "textBoxStation";
            this.textBoxStation.Size = new System.Drawing.Size(341, 20);
            this.textBoxStation.TabIndex = 2;
            this.textBoxStation.TextChanged += new System.EventHandler(this.textBoxStation_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(94, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(94, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Gateway speciifer:";
            // 
            // panelStepJson
            // 
            this.panelStepJson.Controls.Add(this.label10);
            this.panelStepJson.Controls.Add(this.labelJsonHelp);
            this.panelStepJson.Controls.Add(this.labelLastMessageJson);
            this.panelStepJson.Controls.Add(this.label8);
            this.panelStepJson.Controls.Add(this.buttonBrowseJson);
            this.panelStepJson.Controls.Add(this.textBoxJson);
            this.panelStepJson.Location = new System.Drawing.Point(0, 0);
            this.panelStepJson.Name = "panelStepJson";
            this.panelStepJson.Size = new System.Drawing.Size(564, 269);
            this.panelStepJson.TabIndex = 42;
            this.panelStepJson.EnabledChanged += new System.EventHandler(this.panelStepJson_EnabledChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(8, 8);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(299, 25);
            this.label10.TabIndex = 16;
            this.label10.Text = "Host Settings to be Applied";
            // 
            // labelJsonHelp
            // 
            this.labelJsonHelp.AutoSize = true;
            this.labelJsonHelp.Location = new System.Drawing.Point(19, 211);
            this.labelJsonHelp.Name = "labelJsonHelp";
            this.labelJsonHelp.Size = new System.Drawing.Size(477, 13);
            this.labelJsonHelp.TabIndex = 10;
            this.labelJsonHelp.Text = "Hint: the minimal JSON string '{}' can be used to test access to Hosts without changing any settings.";
            // 
            // labelLastMessageJson
            // 
            this.labelLastMessageJson.Location = new System.Drawing.Point(40, 242);
            this.labelLastMessageJson.Name = "labelLastMessageJson";
            this.labelLastMessageJson.Size = new System.Drawing.Size(493, 26);
            this.labelLastMessageJson.TabIndex = 9;
            this.labelLastMessageJson.Text = "[last message]";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(19, 39);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(329, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Enter text of Host Settings to be applied to each Host in Json format:";
            // 
            // buttonBrowseJson
            // 
            this.buttonBrowseJson.Location = new System.Drawing.Point(473, 25);
            this.buttonBrowseJson.Name = "buttonBrowseJson";
            this.buttonBrowseJson.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowseJson.TabIndex = 2;
            this.buttonBrowseJson.Text = "Browse...";
            this.buttonBrowseJson.UseVisualStyleBackColor = true;
            this.buttonBrowseJson.Click += new System.EventHandler(this.buttonBrowseJson_Click);
            // 
            // textBoxJson
            // 
            this.textBoxJson.AcceptsReturn = true;
            this.textBoxJson.Location = new System.Drawing.Point(16, 55);
            this.textBoxJson.Multiline = true;
            this.textBoxJson.Name = "textBoxJson";
            this.textBoxJson.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxJson.Size = new System.Drawing.Size(531, 151);
            this.textBoxJson.TabIndex = 1;
            // 
            // panelStepMsi
            // 
            this.panelStepMsi.Controls.Add(this.label12);
            this.panelStepMsi.Controls.Add(this.label64BitVersion);
            this.panelStepMsi.Controls.Add(this.label32BitVersion);
            this.panelStepMsi.Controls.Add(this.textbox64BitImage);
            this.panelStepMsi.Controls.Add(this.textbox32BitImage);
            this.panelStepMsi.Controls.Add(this.buttonBrowse64);
            this.panelStepMsi.Controls.Add(this.label64);
            this.panelStepMsi.Controls.Add(this.label32);
            this.panelStepMsi.Controls.Add(this.labelLastMessageMsi);
            this.panelStepMsi.Controls.Add(this.label11);
            this.panelStepMsi.Controls.Add(this.buttonBrowse32);
            this.panelStepMsi.Location = new System.Drawing.Point(0, 0);
            this.panelStepMsi.Name = "panelStepMsi";
            this.panelStepMsi.Size = new System.Drawing.Size(564, 269);
            this.panelStepMsi.TabIndex = 43;
            this.panelStepMsi.EnabledChanged += new System.EventHandler(this.panelStepMsi_EnabledChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(8, 8);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(163, 25);
            this.label12.TabIndex = 19;
            this.label12.Text = "Host Installers";
            // 
            // label64BitVersion
            // 
            this.label64BitVersion.Location = new System.Drawing.Point(24, 190);
            this.label64BitVersion.Name = "label64BitVersion";
            this.label64BitVersion.Size = new System.Drawing.Size(427, 13);
            this.label64BitVersion.TabIndex = 18;
            this.label64BitVersion.Text = "Version:";
            // 
            // label32BitVersion
            // 
            this.label32BitVersion.Location = new System.Drawing.Point(24, 114);
            this.label32BitVersion.Name = "label32BitVersion";
            this.label32BitVersion.Size = new System.Drawing.Size(427, 13);
            this.label32BitVersion.TabIndex = 17;
            this.label32BitVersion.Text = "Version:";
            // 
            // textbox64BitImage
            // 
            this.textbox64BitImage.Location = new System.Drawing.Point(27, 168);
            this.textbox64BitImage.Name = "textbox64BitImage";
            this.textbox64BitImage.Size = new System.Drawing.Size(425, 20);
            this.textbox64BitImage.TabIndex = 16;
            this.textbox64BitImage.TextChanged += new System.EventHandler(this.textbox64BitImage_TextChanged);
            // 
            // textbox32BitImage
            // 
            this.textbox32BitImage.Location = new System.Drawing.Point(27, 90);
            this.textbox32BitImage.Name = "textbox32BitImage";
            this.textbox32BitImage.Size = new System.Drawing.Size(425, 20);
            this.textbox32BitImage.TabIndex = 15;
            this.textbox32BitImage.TextChanged += new System.EventHandler(this.textbox32BitImage_TextChanged);
            // 
            // buttonBrowse64
            // 
            this.buttonBrowse64.Location = new System.Drawing.Point(458, 164);
            this.buttonBrowse64.Name = "buttonBrowse64";
            this.buttonBrowse64.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse64.TabIndex = 14;
            this.buttonBrowse64.Text = "Browse...";
            this.buttonBrowse64.UseVisualStyleBackColor = true;
            this.buttonBrowse64.Click += new System.EventHandler(this.buttonBrowse64_Click);
            // 
            // label64
            // 
            this.label64.AutoSize = true;
            this.label64.Location = new System.Drawing.Point(24, 150);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(98, 13);
            this.label64.TabIndex = 11;
            this.label64.Text = "64-bit Install Image:";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(24, 73);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(98, 13);
            this.label32.TabIndex = 10;
            this.label32.Text = "32-bit Install Image:";
            // 
            // labelLastMessageMsi
            // 
            this.labelLastMessageMsi.Location = new System.Drawing.Point(40, 242);
            this.labelLastMessageMsi.Name = "labelLastMessageMsi";
            this.labelLastMessageMsi.Size = new System.Drawing.Size(493, 26);
            this.labelLastMessageMsi.TabIndex = 9;
            this.labelLastMessageMsi.Text = "[last message]";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(19, 42);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(370, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Select Host installer images (Host*.MSI files) for 32-bit and/or 64-bit platforms:";
            // 
            // buttonBrowse32
            // 
            this.buttonBrowse32.Location = new System.Drawing.Point(460, 88);
            this.buttonBrowse32.Name = "buttonBrowse32";
            this.buttonBrowse32.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse32.TabIndex = 2;
            this.buttonBrowse32.Text = "Browse...";
            this.buttonBrowse32.UseVisualStyleBackColor = true;
            this.buttonBrowse32.Click += new System.EventHandler(this.buttonBrowse32_Click);
            // 
            // panelGroups
            // 
            this.panelGroups.Controls.Add(this.label9);
            this.panelGroups.Controls.Add(this.checkedListBoxGroups);
            this.panelGroups.Controls.Add(this.labelLastMessageGroups);
            this.panelGroups.Controls.Add(this.labelAccountTypeMaster);
            this.panelGroups.Controls.Add(this.labelGroupsDesc);
            this.panelGroups.Controls.Add(this.label7);
            this.panelGroups.Controls.Add(this.treeViewGroups);
            this.panelGroups.Location = new System.Drawing.Point(0, 0);
            this.panelGroups.Name = "panelGroups";
            this.panelGroups.Size = new System.Drawing.Size(564, 269);
            this.panelGroups.TabIndex = 43;
            this.panelGroups.EnabledChanged += new System.EventHandler(this.panelGroups_EnabledChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(8, 8);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(317, 25);
            this.label9.TabIndex = 45;
            this.label9.Text = "Group(s) of Hosts to Process";
            // 
            // checkedListBoxGroups
            // 
            this.checkedListBoxGroups.FormattingEnabled = true;
            this.checkedListBoxGroups.Location = new System.Drawing.Point(164, 56);
            this.checkedListBoxGroups.Name = "checkedListBoxGroups";
            this.checkedListBoxGroups.Size = new System.Drawing.Size(288, 169);
            this.checkedListBoxGroups.TabIndex = 42;
            // 
            // labelLastMessageGroups
            // 
            this.labelLastMessageGroups.Location = new System.Drawing.Point(40, 242);
            this.labelLastMessageGroups.Name = "labelLastMessageGroups";
            this.labelLastMessageGroups.Size = new System.Drawing.Size(493, 26);
            this.labelLastMessageGroups.TabIndex = 10;
            this.labelLastMessageGroups.Text = "[last message]";
            // 
            // labelAccountTypeMaster
            // 
            this.labelAccountTypeMaster.AutoSize = true;
            this.labelAccountTypeMaster.Location = new System.Drawing.Point(186, 85);
            this.labelAccountTypeMaster.Name = "labelAccountTypeMaster";
            this.labelAccountTypeMaster.Size = new System.Drawing.Size(0, 13);
            this.labelAccountTypeMaster.TabIndex = 40;
            // 
            // labelGroupsDesc
            // 
            this.labelGroupsDesc.AutoSize = true;
            this.labelGroupsDesc.Location = new System.Drawing.Point(89, 40);
            this.labelGroupsDesc.Name = "labelGroupsDesc";
            this.labelGroupsDesc.Size = new System.Drawing.Size(314, 13);
            this.labelGroupsDesc.TabIndex = 43;
            this.labelGroupsDesc.Text = "Select Gateway Groups containing Hosts for this task to work on.";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(89, 126);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(69, 13);
            this.label7.TabIndex = 41;
            this.label7.Text = "Task groups:";
            // 
            // treeViewGroups
            // 
            this.treeViewGroups.CheckBoxes = true;
            this.treeViewGroups.Location = new System.Drawing.Point(164, 56);
            this.treeViewGroups.Name = "treeViewGroups";
            this.treeViewGroups.Size = new System.Drawing.Size(288, 169);
            this.treeViewGroups.TabIndex = 44;
            this.treeViewGroups.Visible = false;
            this.treeViewGroups.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewGroups_BeforeCheck);
            this.treeViewGroups.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewGroups_AfterCheck);
            // 
            // EditTaskForm
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(567, 323);
            this.Controls.Add(this.panelGateway);
            this.Controls.Add(this.panelStepMsi);
            this.Controls.Add(this.panelGroups);
            this.Controls.Add(this.panelStepJson);
            this.Controls.Add(this.panelTaskName);
            this.Controls.Add(this.panelWizardButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditTaskForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Edit Task";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditTaskForm_FormClosing);
            this.Load += new System.EventHandler(this.EditTaskForm_Load);
            this.panelWizardButtons.ResumeLayout(false);
            this.panelTaskName.ResumeLayout(false);
            this.panelTaskName.PerformLayout();
            this.panelGateway.ResumeLayout(false);
            this.panelGateway.PerformLayout();
            this.panelStepJson.ResumeLayout(false);
            this.panelStepJson.PerformLayout();
            this.panelStepMsi.ResumeLayout(false);
            this.panelStepMsi.PerformLayout();
            this.panelGroups.ResumeLayout(false);
            this.panelGroups.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelWizardButtons;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Panel panelGateway;
        private System.Windows.Forms.Label labelAccountTypeMaster;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckedListBox checkedListBoxGroups;
        private System.Windows.Forms.Panel panelGroups;
        private System.Windows.Forms.Panel panelStepJson;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxProtocol;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxStation;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonBrowseJson;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxJson;
        private System.Windows.Forms.Label labelVerifyProgress;
        private System.Windows.Forms.Label labelGroupsDesc;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton radioAccountDefault;
        private System.Windows.Forms.Label labelLastMessageJson;
        private System.Windows.Forms.Label labelLastMessageGroups;
        private System.Windows.Forms.RadioButton radioAccountSpecificUser;
        private UHSTreeView treeViewGroups;
        private System.Windows.Forms.Label labelConnectAsNote;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label labelJsonHelp;
        private System.Windows.Forms.Panel panelTaskName;
        private System.Windows.Forms.RadioButton radioTypeBoth;
        private System.Windows.Forms.RadioButton radioTypeUpdate;
        private System.Windows.Forms.RadioButton radioTypeInstall;
        private System.Windows.Forms.TextBox textBoxTaskName;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel panelStepMsi;
        private System.Windows.Forms.Label labelLastMessageMsi;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button buttonBrowse32;
        private System.Windows.Forms.Button buttonBrowse64;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox textbox64BitImage;
        private System.Windows.Forms.TextBox textbox32BitImage;
        private System.Windows.Forms.Label label64BitVersion;
        private System.Windows.Forms.Label label32BitVersion;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button buttonTaskHelp;
    }
}
