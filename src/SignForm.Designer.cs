namespace ElneVex
{
    partial class SignForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignForm));
            this.groupBoxFileInfo = new System.Windows.Forms.GroupBox();
            this.textBoxFilePath = new System.Windows.Forms.TextBox();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.checkBoxNewDocument = new System.Windows.Forms.CheckBox();
            this.groupBoxRegisteredDocument = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxDocumentSignatures = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxDocumentRegisteredBy = new System.Windows.Forms.TextBox();
            this.linkLabelDocumentLink = new System.Windows.Forms.LinkLabel();
            this.textBoxDocumentId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSign = new System.Windows.Forms.Button();
            this.checkBoxCopyFile = new System.Windows.Forms.CheckBox();
            this.openFileDialogFileToSign = new System.Windows.Forms.OpenFileDialog();
            this.labelNewDocumentDescription = new System.Windows.Forms.Label();
            this.textBoxNewDocumentDescription = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxEmailNotificationsRecipients = new System.Windows.Forms.TextBox();
            this.groupBoxFileInfo.SuspendLayout();
            this.groupBoxRegisteredDocument.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxFileInfo
            // 
            this.groupBoxFileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFileInfo.Controls.Add(this.textBoxFilePath);
            this.groupBoxFileInfo.Controls.Add(this.textBoxFileName);
            this.groupBoxFileInfo.Location = new System.Drawing.Point(12, 12);
            this.groupBoxFileInfo.Name = "groupBoxFileInfo";
            this.groupBoxFileInfo.Size = new System.Drawing.Size(592, 72);
            this.groupBoxFileInfo.TabIndex = 0;
            this.groupBoxFileInfo.TabStop = false;
            this.groupBoxFileInfo.Text = "Для подписания выбран файл:";
            // 
            // textBoxFilePath
            // 
            this.textBoxFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFilePath.Location = new System.Drawing.Point(6, 45);
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.ReadOnly = true;
            this.textBoxFilePath.Size = new System.Drawing.Size(580, 20);
            this.textBoxFilePath.TabIndex = 2;
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.textBoxFileName.Location = new System.Drawing.Point(6, 19);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.ReadOnly = true;
            this.textBoxFileName.Size = new System.Drawing.Size(580, 20);
            this.textBoxFileName.TabIndex = 1;
            this.textBoxFileName.Text = "filename.txt";
            // 
            // checkBoxNewDocument
            // 
            this.checkBoxNewDocument.AutoSize = true;
            this.checkBoxNewDocument.Location = new System.Drawing.Point(18, 92);
            this.checkBoxNewDocument.Name = "checkBoxNewDocument";
            this.checkBoxNewDocument.Size = new System.Drawing.Size(188, 17);
            this.checkBoxNewDocument.TabIndex = 4;
            this.checkBoxNewDocument.Text = "Подписать как новый документ";
            this.checkBoxNewDocument.UseVisualStyleBackColor = true;
            this.checkBoxNewDocument.CheckedChanged += new System.EventHandler(this.checkBoxNewDocument_CheckedChanged);
            // 
            // groupBoxRegisteredDocument
            // 
            this.groupBoxRegisteredDocument.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxRegisteredDocument.Controls.Add(this.label3);
            this.groupBoxRegisteredDocument.Controls.Add(this.textBoxDocumentSignatures);
            this.groupBoxRegisteredDocument.Controls.Add(this.label2);
            this.groupBoxRegisteredDocument.Controls.Add(this.textBoxDocumentRegisteredBy);
            this.groupBoxRegisteredDocument.Controls.Add(this.linkLabelDocumentLink);
            this.groupBoxRegisteredDocument.Controls.Add(this.textBoxDocumentId);
            this.groupBoxRegisteredDocument.Controls.Add(this.label1);
            this.groupBoxRegisteredDocument.Location = new System.Drawing.Point(12, 116);
            this.groupBoxRegisteredDocument.Name = "groupBoxRegisteredDocument";
            this.groupBoxRegisteredDocument.Size = new System.Drawing.Size(592, 117);
            this.groupBoxRegisteredDocument.TabIndex = 0;
            this.groupBoxRegisteredDocument.TabStop = false;
            this.groupBoxRegisteredDocument.Text = "Добавить подпись к зарегистрированному документу";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Всего подписей";
            // 
            // textBoxDocumentSignatures
            // 
            this.textBoxDocumentSignatures.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDocumentSignatures.Location = new System.Drawing.Point(161, 84);
            this.textBoxDocumentSignatures.Name = "textBoxDocumentSignatures";
            this.textBoxDocumentSignatures.ReadOnly = true;
            this.textBoxDocumentSignatures.Size = new System.Drawing.Size(425, 20);
            this.textBoxDocumentSignatures.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(149, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Документ зарегистрирован";
            // 
            // textBoxDocumentRegisteredBy
            // 
            this.textBoxDocumentRegisteredBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDocumentRegisteredBy.Location = new System.Drawing.Point(161, 58);
            this.textBoxDocumentRegisteredBy.Name = "textBoxDocumentRegisteredBy";
            this.textBoxDocumentRegisteredBy.ReadOnly = true;
            this.textBoxDocumentRegisteredBy.Size = new System.Drawing.Size(425, 20);
            this.textBoxDocumentRegisteredBy.TabIndex = 8;
            // 
            // linkLabelDocumentLink
            // 
            this.linkLabelDocumentLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelDocumentLink.AutoSize = true;
            this.linkLabelDocumentLink.Location = new System.Drawing.Point(158, 42);
            this.linkLabelDocumentLink.Name = "linkLabelDocumentLink";
            this.linkLabelDocumentLink.Size = new System.Drawing.Size(86, 13);
            this.linkLabelDocumentLink.TabIndex = 7;
            this.linkLabelDocumentLink.TabStop = true;
            this.linkLabelDocumentLink.Text = "https://belriro.example/";
            this.linkLabelDocumentLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDocumentLink_LinkClicked);
            // 
            // textBoxDocumentId
            // 
            this.textBoxDocumentId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDocumentId.Location = new System.Drawing.Point(161, 19);
            this.textBoxDocumentId.Name = "textBoxDocumentId";
            this.textBoxDocumentId.Size = new System.Drawing.Size(425, 20);
            this.textBoxDocumentId.TabIndex = 6;
            this.textBoxDocumentId.TextChanged += new System.EventHandler(this.textBoxDocumentId_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Идентификатор документа";
            // 
            // buttonSign
            // 
            this.buttonSign.Location = new System.Drawing.Point(12, 239);
            this.buttonSign.Name = "buttonSign";
            this.buttonSign.Size = new System.Drawing.Size(155, 64);
            this.buttonSign.TabIndex = 0;
            this.buttonSign.Text = "Подписать";
            this.buttonSign.UseVisualStyleBackColor = true;
            this.buttonSign.Click += new System.EventHandler(this.buttonSign_Click);
            // 
            // checkBoxCopyFile
            // 
            this.checkBoxCopyFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxCopyFile.AutoSize = true;
            this.checkBoxCopyFile.Checked = true;
            this.checkBoxCopyFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCopyFile.Location = new System.Drawing.Point(173, 243);
            this.checkBoxCopyFile.Name = "checkBoxCopyFile";
            this.checkBoxCopyFile.Size = new System.Drawing.Size(315, 17);
            this.checkBoxCopyFile.TabIndex = 11;
            this.checkBoxCopyFile.Text = "Создать копию файла с идентификатором Belriro в имени";
            this.checkBoxCopyFile.UseVisualStyleBackColor = true;
            // 
            // openFileDialogFileToSign
            // 
            this.openFileDialogFileToSign.Title = "Выберите файл для подписания";
            // 
            // labelNewDocumentDescription
            // 
            this.labelNewDocumentDescription.AutoSize = true;
            this.labelNewDocumentDescription.Location = new System.Drawing.Point(232, 93);
            this.labelNewDocumentDescription.Name = "labelNewDocumentDescription";
            this.labelNewDocumentDescription.Size = new System.Drawing.Size(152, 13);
            this.labelNewDocumentDescription.TabIndex = 6;
            this.labelNewDocumentDescription.Text = "Описание нового документа";
            // 
            // textBoxNewDocumentDescription
            // 
            this.textBoxNewDocumentDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxNewDocumentDescription.Location = new System.Drawing.Point(390, 90);
            this.textBoxNewDocumentDescription.Name = "textBoxNewDocumentDescription";
            this.textBoxNewDocumentDescription.Size = new System.Drawing.Size(208, 20);
            this.textBoxNewDocumentDescription.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(173, 267);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(353, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Отправить уведомления на следующие email адреса (через пробел):";
            // 
            // textBoxEmailNotificationsRecipients
            // 
            this.textBoxEmailNotificationsRecipients.Enabled = false;
            this.textBoxEmailNotificationsRecipients.Location = new System.Drawing.Point(173, 283);
            this.textBoxEmailNotificationsRecipients.Name = "textBoxEmailNotificationsRecipients";
            this.textBoxEmailNotificationsRecipients.Size = new System.Drawing.Size(425, 20);
            this.textBoxEmailNotificationsRecipients.TabIndex = 13;
            // 
            // SignForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 314);
            this.Controls.Add(this.textBoxEmailNotificationsRecipients);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.checkBoxCopyFile);
            this.Controls.Add(this.textBoxNewDocumentDescription);
            this.Controls.Add(this.labelNewDocumentDescription);
            this.Controls.Add(this.buttonSign);
            this.Controls.Add(this.groupBoxRegisteredDocument);
            this.Controls.Add(this.checkBoxNewDocument);
            this.Controls.Add(this.groupBoxFileInfo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(4000, 353);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(632, 353);
            this.Name = "SignForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BELRIRO Desktop для Windows: подписание";
            this.Shown += new System.EventHandler(this.SignForm_Shown);
            this.groupBoxFileInfo.ResumeLayout(false);
            this.groupBoxFileInfo.PerformLayout();
            this.groupBoxRegisteredDocument.ResumeLayout(false);
            this.groupBoxRegisteredDocument.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxFileInfo;
        private System.Windows.Forms.TextBox textBoxFilePath;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.CheckBox checkBoxNewDocument;
        private System.Windows.Forms.GroupBox groupBoxRegisteredDocument;
        private System.Windows.Forms.LinkLabel linkLabelDocumentLink;
        private System.Windows.Forms.TextBox textBoxDocumentId;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxDocumentRegisteredBy;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxDocumentSignatures;
        private System.Windows.Forms.Button buttonSign;
        private System.Windows.Forms.CheckBox checkBoxCopyFile;
        private System.Windows.Forms.OpenFileDialog openFileDialogFileToSign;
        private System.Windows.Forms.Label labelNewDocumentDescription;
        private System.Windows.Forms.TextBox textBoxNewDocumentDescription;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxEmailNotificationsRecipients;
    }
}
