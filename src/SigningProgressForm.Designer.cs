namespace ElneVex
{
    partial class SigningProgressForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigningProgressForm));
            this.progressBarSigningProgress = new System.Windows.Forms.ProgressBar();
            this.textBoxSigningStatus = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCopyLinkToClipboard = new System.Windows.Forms.Button();
            this.linkLabelDocumentLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // progressBarSigningProgress
            // 
            this.progressBarSigningProgress.Location = new System.Drawing.Point(12, 12);
            this.progressBarSigningProgress.Name = "progressBarSigningProgress";
            this.progressBarSigningProgress.Size = new System.Drawing.Size(776, 23);
            this.progressBarSigningProgress.TabIndex = 0;
            // 
            // textBoxSigningStatus
            // 
            this.textBoxSigningStatus.Location = new System.Drawing.Point(12, 41);
            this.textBoxSigningStatus.Multiline = true;
            this.textBoxSigningStatus.Name = "textBoxSigningStatus";
            this.textBoxSigningStatus.ReadOnly = true;
            this.textBoxSigningStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxSigningStatus.Size = new System.Drawing.Size(776, 45);
            this.textBoxSigningStatus.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(713, 92);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Отменить";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Enabled = false;
            this.buttonClose.Location = new System.Drawing.Point(632, 92);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "Закрыть";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonCopyLinkToClipboard
            // 
            this.buttonCopyLinkToClipboard.Enabled = false;
            this.buttonCopyLinkToClipboard.Location = new System.Drawing.Point(12, 92);
            this.buttonCopyLinkToClipboard.Name = "buttonCopyLinkToClipboard";
            this.buttonCopyLinkToClipboard.Size = new System.Drawing.Size(256, 23);
            this.buttonCopyLinkToClipboard.TabIndex = 4;
            this.buttonCopyLinkToClipboard.Text = "Скопировать  URL документа в буфер обмена";
            this.buttonCopyLinkToClipboard.UseVisualStyleBackColor = true;
            this.buttonCopyLinkToClipboard.Click += new System.EventHandler(this.buttonCopyLinkToClipboard_Click);
            // 
            // linkLabelDocumentLink
            // 
            this.linkLabelDocumentLink.AutoSize = true;
            this.linkLabelDocumentLink.Enabled = false;
            this.linkLabelDocumentLink.Location = new System.Drawing.Point(274, 97);
            this.linkLabelDocumentLink.Name = "linkLabelDocumentLink";
            this.linkLabelDocumentLink.Size = new System.Drawing.Size(105, 13);
            this.linkLabelDocumentLink.TabIndex = 5;
            this.linkLabelDocumentLink.TabStop = true;
            this.linkLabelDocumentLink.Text = Belriro.BelriroBaseURL;
            this.linkLabelDocumentLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDocumentLink_LinkClicked);
            // 
            // SigningProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(800, 123);
            this.ControlBox = false;
            this.Controls.Add(this.linkLabelDocumentLink);
            this.Controls.Add(this.buttonCopyLinkToClipboard);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxSigningStatus);
            this.Controls.Add(this.progressBarSigningProgress);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(816, 162);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(816, 162);
            this.Name = "SigningProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BELRIRO Desktop для Windows";
            this.Load += new System.EventHandler(this.SigningProgressForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarSigningProgress;
        private System.Windows.Forms.TextBox textBoxSigningStatus;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonCopyLinkToClipboard;
        private System.Windows.Forms.LinkLabel linkLabelDocumentLink;
    }
}
