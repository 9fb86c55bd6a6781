namespace TapeLabels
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
            this.listViewLabels = new System.Windows.Forms.ListView();
            this.columnHeaderLabel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCustomText = new System.Windows.Forms.ColumnHeader();
            this.labelLabel = new System.Windows.Forms.Label();
            this.textBoxLabel = new System.Windows.Forms.TextBox();
            this.labelCustomText = new System.Windows.Forms.Label();
            this.textBoxCustomText = new System.Windows.Forms.TextBox();
            this.labelAlignment = new System.Windows.Forms.Label();
            this.comboBoxAlignment = new System.Windows.Forms.ComboBox();
            this.checkBoxAntialiasing = new System.Windows.Forms.CheckBox();
            this.checkBoxBorder = new System.Windows.Forms.CheckBox();
            this.checkBoxChecksum = new System.Windows.Forms.CheckBox();
            this.labelOffsetX = new System.Windows.Forms.Label();
            this.numericUpDownOffsetX = new System.Windows.Forms.NumericUpDown();
            this.labelOffsetY = new System.Windows.Forms.Label();
            this.numericUpDownOffsetY = new System.Windows.Forms.NumericUpDown();
            this.labelStartPosition = new System.Windows.Forms.Label();
            this.numericUpDownStartPosition = new System.Windows.Forms.NumericUpDown();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonSavePdf = new System.Windows.Forms.Button();
            this.buttonAbout = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOffsetX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOffsetY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartPosition)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewLabels
            // 
            this.listViewLabels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLabel,
            this.columnHeaderCustomText});
            this.listViewLabels.FullRowSelect = true;
            this.listViewLabels.HideSelection = false;
            this.listViewLabels.Location = new System.Drawing.Point(12, 12);
            this.listViewLabels.Name = "listViewLabels";
            this.listViewLabels.Size = new System.Drawing.Size(360, 330);
            this.listViewLabels.TabIndex = 0;
            this.listViewLabels.UseCompatibleStateImageBehavior = false;
            this.listViewLabels.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderLabel
            // 
            this.columnHeaderLabel.Text = "Label";
            this.columnHeaderLabel.Width = 120;
            // 
            // columnHeaderCustomText
            // 
            this.columnHeaderCustomText.Text = "Custom text";
            this.columnHeaderCustomText.Width = 220;
            // 
            // labelLabel
            // 
            this.labelLabel.AutoSize = true;
            this.labelLabel.Location = new System.Drawing.Point(390, 15);
            this.labelLabel.Name = "labelLabel";
            this.labelLabel.Text = "Label";
            // 
            // textBoxLabel
            // 
            this.textBoxLabel.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBoxLabel.Location = new System.Drawing.Point(490, 12);
            this.textBoxLabel.Name = "textBoxLabel";
            this.textBoxLabel.Size = new System.Drawing.Size(150, 20);
            this.textBoxLabel.TabIndex = 1;
            // 
            // labelCustomText
            // 
            this.labelCustomText.AutoSize = true;
            this.labelCustomText.Location = new System.Drawing.Point(390, 45);
            this.labelCustomText.Name = "labelCustomText";
            this.labelCustomText.Text = "Custom text";
            // 
            // textBoxCustomText
            // 
            this.textBoxCustomText.Location = new System.Drawing.Point(490, 42);
            this.textBoxCustomText.Name = "textBoxCustomText";
            this.textBoxCustomText.Size = new System.Drawing.Size(150, 20);
            this.textBoxCustomText.TabIndex = 2;
            // 
            // labelAlignment
            // 
            this.labelAlignment.AutoSize = true;
            this.labelAlignment.Location = new System.Drawing.Point(390, 75);
            this.labelAlignment.Name = "labelAlignment";
            this.labelAlignment.Text = "Alignment";
            // 
            // comboBoxAlignment
            // 
            this.comboBoxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAlignment.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.comboBoxAlignment.Location = new System.Drawing.Point(490, 72);
            this.comboBoxAlignment.Name = "comboBoxAlignment";
            this.comboBoxAlignment.Size = new System.Drawing.Size(60, 21);
            this.comboBoxAlignment.TabIndex = 3;
            // 
            // checkBoxAntialiasing
            // 
            this.checkBoxAntialiasing.AutoSize = true;
            this.checkBoxAntialiasing.Location = new System.Drawing.Point(393, 105);
            this.checkBoxAntialiasing.Name = "checkBoxAntialiasing";
            this.checkBoxAntialiasing.TabIndex = 4;
            this.checkBoxAntialiasing.Text = "Antialiasing";
            // 
            // checkBoxBorder
            // 
            this.checkBoxBorder.AutoSize = true;
            this.checkBoxBorder.Location = new System.Drawing.Point(393, 130);
            this.checkBoxBorder.Name = "checkBoxBorder";
            this.checkBoxBorder.TabIndex = 5;
            this.checkBoxBorder.Text = "Border";
            // 
            // checkBoxChecksum
            // 
            this.checkBoxChecksum.AutoSize = true;
            this.checkBoxChecksum.Location = new System.Drawing.Point(393, 155);
            this.checkBoxChecksum.Name = "checkBoxChecksum";
            this.checkBoxChecksum.TabIndex = 6;
            this.checkBoxChecksum.Text = "Checksum";
            // 
            // labelOffsetX
            // 
            this.labelOffsetX.AutoSize = true;
            this.labelOffsetX.Location = new System.Drawing.Point(390, 188);
            this.labelOffsetX.Name = "labelOffsetX";
            this.labelOffsetX.Text = "Offset X (mm)";
            // 
            // numericUpDownOffsetX
            // 
            this.numericUpDownOffsetX.DecimalPlaces = 1;
            this.numericUpDownOffsetX.Location = new System.Drawing.Point(490, 185);
            this.numericUpDownOffsetX.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownOffsetX.Name = "numericUpDownOffsetX";
            this.numericUpDownOffsetX.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownOffsetX.TabIndex = 7;
            // 
            // labelOffsetY
            // 
            this.labelOffsetY.AutoSize = true;
            this.labelOffsetY.Location = new System.Drawing.Point(390, 218);
            this.labelOffsetY.Name = "labelOffsetY";
            this.labelOffsetY.Text = "Offset Y (mm)";
            // 
            // numericUpDownOffsetY
            // 
            this.numericUpDownOffsetY.DecimalPlaces = 1;
            this.numericUpDownOffsetY.Location = new System.Drawing.Point(490, 215);
            this.numericUpDownOffsetY.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownOffsetY.Name = "numericUpDownOffsetY";
            this.numericUpDownOffsetY.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownOffsetY.TabIndex = 8;
            // 
            // labelStartPosition
            // 
            this.labelStartPosition.AutoSize = true;
            this.labelStartPosition.Location = new System.Drawing.Point(390, 248);
            this.labelStartPosition.Name = "labelStartPosition";
            this.labelStartPosition.Text = "Start position";
            // 
            // numericUpDownStartPosition
            // 
            this.numericUpDownStartPosition.Location = new System.Drawing.Point(490, 245);
            this.numericUpDownStartPosition.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownStartPosition.Name = "numericUpDownStartPosition";
            this.numericUpDownStartPosition.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownStartPosition.TabIndex = 9;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Image = global::Resources.Resources.add;
            this.buttonAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAdd.Location = new System.Drawing.Point(390, 280);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(120, 28);
            this.buttonAdd.TabIndex = 10;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Image = global::Resources.Resources.del;
            this.buttonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDelete.Location = new System.Drawing.Point(520, 280);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(120, 28);
            this.buttonDelete.TabIndex = 11;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonSavePdf
            // 
            this.buttonSavePdf.Image = global::Resources.Resources.save;
            this.buttonSavePdf.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSavePdf.Location = new System.Drawing.Point(390, 314);
            this.buttonSavePdf.Name = "buttonSavePdf";
            this.buttonSavePdf.Size = new System.Drawing.Size(120, 28);
            this.buttonSavePdf.TabIndex = 12;
            this.buttonSavePdf.Text = "Save PDF";
            this.buttonSavePdf.Click += new System.EventHandler(this.buttonSavePdf_Click);
            // 
            // buttonAbout
            // 
            this.buttonAbout.Image = global::Resources.Resources.logo;
            this.buttonAbout.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAbout.Location = new System.Drawing.Point(520, 314);
            this.buttonAbout.Name = "buttonAbout";
            this.buttonAbout.Size = new System.Drawing.Size(58, 28);
            this.buttonAbout.TabIndex = 13;
            this.buttonAbout.Text = "About";
            this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.Image = global::Resources.Resources.exit;
            this.buttonExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonExit.Location = new System.Drawing.Point(582, 314);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(58, 28);
            this.buttonExit.TabIndex = 14;
            this.buttonExit.Text = "Exit";
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(654, 378);
            this.Controls.Add(this.listViewLabels);
            this.Controls.Add(this.labelLabel);
            this.Controls.Add(this.textBoxLabel);
            this.Controls.Add(this.labelCustomText);
            this.Controls.Add(this.textBoxCustomText);
            this.Controls.Add(this.labelAlignment);
            this.Controls.Add(this.comboBoxAlignment);
            this.Controls.Add(this.checkBoxAntialiasing);
            this.Controls.Add(this.checkBoxBorder);
            this.Controls.Add(this.checkBoxChecksum);
            this.Controls.Add(this.labelOffsetX);
            this.Controls.Add(this.numericUpDownOffsetX);
            this.Controls.Add(this.labelOffsetY);
            this.Controls.Add(this.numericUpDownOffsetY);
            this.Controls.Add(this.labelStartPosition);
            this.Controls.Add(this.numericUpDownStartPosition);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonSavePdf);
            this.Controls.Add(this.buttonAbout);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOffsetX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOffsetY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartPosition)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView listViewLabels;
        private System.Windows.Forms.ColumnHeader columnHeaderLabel;
        private System.Windows.Forms.ColumnHeader columnHeaderCustomText;
        private System.Windows.Forms.Label labelLabel;
        private System.Windows.Forms.TextBox textBoxLabel;
        private System.Windows.Forms.Label labelCustomText;
        private System.Windows.Forms.TextBox textBoxCustomText;
        private System.Windows.Forms.Label labelAlignment;
        private System.Windows.Forms.ComboBox comboBoxAlignment;
        private System.Windows.Forms.CheckBox checkBoxAntialiasing;
        private System.Windows.Forms.CheckBox checkBoxBorder;
        private System.Windows.Forms.CheckBox checkBoxChecksum;
        private System.Windows.Forms.Label labelOffsetX;
        private System.Windows.Forms.NumericUpDown numericUpDownOffsetX;
        private System.Windows.Forms.Label labelOffsetY;
        private System.Windows.Forms.NumericUpDown numericUpDownOffsetY;
        private System.Windows.Forms.Label labelStartPosition;
        private System.Windows.Forms.NumericUpDown numericUpDownStartPosition;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonSavePdf;
        private System.Windows.Forms.Button buttonAbout;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
    }
}
