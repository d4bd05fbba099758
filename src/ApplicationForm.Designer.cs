namespace BIMReview
{
  partial class ApplicationForm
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
      this.mStruWalkerExportButton = new System.Windows.Forms.Button();
      this.mStruWalkerImportButton = new System.Windows.Forms.Button();
      this.mBrivoRixDataButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // mStruWalkerExportButton
      // 
      this.mStruWalkerExportButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.mStruWalkerExportButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.mStruWalkerExportButton.Location = new System.Drawing.Point(12, 12);
      this.mStruWalkerExportButton.Name = "mStruWalkerExportButton";
      this.mStruWalkerExportButton.Size = new System.Drawing.Size(130, 140);
      this.mStruWalkerExportButton.TabIndex = 0;
      this.mStruWalkerExportButton.Text = "Export";
      this.mStruWalkerExportButton.UseVisualStyleBackColor = true;
      this.mStruWalkerExportButton.Click += new System.EventHandler(this.StruWalkerExportButton_Click);
      // 
      // mStruWalkerImportButton
      // 
      this.mStruWalkerImportButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.mStruWalkerImportButton.Location = new System.Drawing.Point(148, 12);
      this.mStruWalkerImportButton.Name = "mStruWalkerImportButton";
      this.mStruWalkerImportButton.Size = new System.Drawing.Size(130, 140);
      this.mStruWalkerImportButton.TabIndex = 1;
      this.mStruWalkerImportButton.Text = "Import";
      this.mStruWalkerImportButton.UseVisualStyleBackColor = true;
      this.mStruWalkerImportButton.Click += new System.EventHandler(this.StruWalkerImportButton_Click);
      // 
      // mBrivoRixDataButton
      // 
      this.mBrivoRixDataButton.Location = new System.Drawing.Point(284, 12);
      this.mBrivoRixDataButton.Name = "mBrivoRixDataButton";
      this.mBrivoRixDataButton.Size = new System.Drawing.Size(130, 140);
      this.mBrivoRixDataButton.TabIndex = 2;
      this.mBrivoRixDataButton.Text = "Data";
      this.mBrivoRixDataButton.UseVisualStyleBackColor = true;
      this.mBrivoRixDataButton.Click += new System.EventHandler(this.BrivoRixDataButton_Click);
      // 
      // ApplicationForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(426, 164);
      this.Controls.Add(this.mBrivoRixDataButton);
      this.Controls.Add(this.mStruWalkerImportButton);
      this.Controls.Add(this.mStruWalkerExportButton);
      this.Name = "ApplicationForm";
      this.Text = "BIM-Review";
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Button mStruWalkerExportButton;
    private System.Windows.Forms.Button mStruWalkerImportButton;
    private System.Windows.Forms.Button mBrivoRixDataButton;
  }
}
