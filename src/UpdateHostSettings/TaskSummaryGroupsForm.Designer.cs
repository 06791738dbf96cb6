namespace UpdateHostSettings
{
    partial class TaskSummaryGroupsForm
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
            this.checkedListBoxGroups = new System.Windows.Forms.CheckedListBox();
            this.treeViewGroups = new UpdateHostSettings.UHSTreeView();
            this.buttonClose = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkedListBoxGroups
            // 
            this.checkedListBoxGroups.ForeColor = System.Drawing.SystemColors.GrayText;
            this.checkedListBoxGroups.FormattingEnabled = true;
            this.checkedListBoxGroups.Location = new System.Drawing.Point(9, 42);
            this.checkedListBoxGroups.Name = "checkedListBoxGroups";
            this.checkedListBoxGroups.Size = new System.Drawing.Size(358, 304);
            this.checkedListBoxGroups.TabIndex = 44;
            this.checkedListBoxGroups.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxGroups_ItemCheck);
            // 
            // treeViewGroups
            // 
            this.treeViewGroups.CheckBoxes = true;
            this.treeViewGroups.Location = new System.Drawing.Point(9, 42);
            this.treeViewGroups.Name = "treeViewGroups";
            this.treeViewGroups.Size = new System.Drawing.Size(358, 312);
            this.treeViewGroups.TabIndex = 45;
            this.treeViewGroups.Visible = false;
            this.treeViewGroups.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewGroups_BeforeCheck);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonClose.Location = new System.Drawing.Point(147, 359);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(80, 25);
            this.buttonClose.TabIndex = 46;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(8, 8);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(325, 25);
            this.label12.TabIndex = 47;
            this.label12.Text = "Groups Selected for this Task";
            // 
            // TaskSummaryGroupsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(374, 393);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.checkedListBoxGroups);
            this.Controls.Add(this.treeViewGroups);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskSummaryGroupsForm";
            this.Text = "Task Summary : Groups";
            this.Load += new System.EventHandler(this.TaskSummaryGroupsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.CheckedListBox checkedListBoxGroups;
        private UHSTreeView treeViewGroups;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label label12;
    }
}
