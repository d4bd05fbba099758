namespace BIMReview
{
  partial class UserAttributesForm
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
      this.mAttributesGridView = new System.Windows.Forms.DataGridView();
      this.mKeyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.mDisplayNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.mDataTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.mOKButton = new System.Windows.Forms.Button();
      this.mCancelButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.mAttributesGridView)).BeginInit();
      this.SuspendLayout();
      // 
      // mAttributesGridView
      // 
      this.mAttributesGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.mAttributesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.mAttributesGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.mKeyColumn,
            this.mDisplayNameColumn,
            this.mDataTypeColumn});
      this.mAttributesGridView.Location = new System.Drawing.Point(12, 12);
      this.mAttributesGridView.Name = "mAttributesGridView";
      this.mAttributesGridView.RowHeadersWidth = 22;
      this.mAttributesGridView.Size = new System.Drawing.Size(500, 208);
      this.mAttributesGridView.TabIndex = 0;
      // 
      // mKeyColumn
      // 
      this.mKeyColumn.HeaderText = "Key";
      this.mKeyColumn.Name = "mKeyColumn";
      this.mKeyColumn.Width = 170;
      // 
      // mDisplayNameColumn
      // 
      this.mDisplayNameColumn.HeaderText = "Display Name";
      this.mDisplayNameColumn.Name = "mDisplayNameColumn";
      this.mDisplayNameColumn.Width = 190;
      // 
      // mDataTypeColumn
      // 
      this.mDataTypeColumn.HeaderText = "Data Type";
      this.mDataTypeColumn.Items.AddRange(new object[] {
            "Text",
            "Integer",
            "Decimal",
            "Date"});
      this.mDataTypeColumn.Name = "mDataTypeColumn";
      this.mDataTypeColumn.Width = 100;
      // 
      // mOKButton
      // 
      this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mOKButton.Location = new System.Drawing.Point(356, 226);
      this.mOKButton.Name = "mOKButton";
      this.mOKButton.Size = new System.Drawing.Size(75, 23);
      this.mOKButton.TabIndex = 1;
      this.mOKButton.Text = "OK";
      this.mOKButton.UseVisualStyleBackColor = true;
      this.mOKButton.Click += new System.EventHandler(this.OKButton_Click);
      // 
      // mCancelButton
      // 
      this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mCancelButton.Location = new System.Drawing.Point(437, 226);
      this.mCancelButton.Name = "mCancelButton";
      this.mCancelButton.Size = new System.Drawing.Size(75, 23);
      this.mCancelButton.TabIndex = 2;
      this.mCancelButton.Text = "Cancel";
      this.mCancelButton.UseVisualStyleBackColor = true;
      this.mCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      // 
      // UserAttributesForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(524, 261);
      this.Controls.Add(this.mCancelButton);
      this.Controls.Add(this.mOKButton);
      this.Controls.Add(this.mAttributesGridView);
      this.MinimumSize = new System.Drawing.Size(540, 300);
      this.Name = "UserAttributesForm";
      this.Text = "User-defined Attributes";
      ((System.ComponentModel.ISupportInitialize)(this.mAttributesGridView)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.DataGridView mAttributesGridView;
    private System.Windows.Forms.DataGridViewTextBoxColumn mKeyColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn mDisplayNameColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn mDataTypeColumn;
    private System.Windows.Forms.Button mOKButton;
    private System.Windows.Forms.Button mCancelButton;
  }
}
