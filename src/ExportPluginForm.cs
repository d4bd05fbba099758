/*
 * Defines the export plugin's settings dialog. Each setting pairs a filter checkbox with a value
 * control bound to the same plugin attribute name through structuresExtender; the two tabs of
 * settings and the model tab are laid out by InitializeComponent. Defaults are pushed in OnLoad.
 * Browse buttons write chosen paths back through SetAttributeValue, and the output browser also
 * sets BIMReviewExport.BIMReviewFileVersion from the chosen filter. OK runs Apply, then Modify,
 * then Close. The profile naming inputs that depend on the prefix list are enabled or disabled
 * whenever that list changes or a saved template is loaded.
 */
namespace BIMReview
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    using AC.Shared.StruCad;

    using Tekla.Structures.Dialog;
    using Tekla.Structures.Model;

    /// <summary>
    /// The window form for the export plugin
    /// </summary>
    public class ExportPluginForm : PluginFormBase
    {
        // ReSharper disable InconsistentNaming
        // ReSharper disable UnusedMember.Local
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Save/load template bar; its AttributesLoaded event re-runs ToggleProfileNamingOptions so
        /// enabled states match freshly loaded values.
        /// </summary>
        private Tekla.Structures.Dialog.UIControls.SaveLoad mTemplateControls;
        /// <summary>
        /// Controls come in pairs sharing one attribute name: the right-aligned checkbox is marked
        /// IsFilter and binds Checked, while its partner text box, combo or "Option" checkbox
        /// carries the value.
        /// </summary>
        private CheckBox mOutputPathCheckbox;
        private TextBox mOutputPathTextBox;
        private Button mOutputBrowseButton;
        private Tekla.Structures.Dialog.UIControls.OkCancel mControlButtons;
        private Button mToggleButton;
        private CheckBox mSelectedOnlyCheckBox;
        /// <summary>
        /// Value checkbox for "selected_parts_only", typed Integer so its Checked state is stored
        /// as a number.
        /// </summary>
        private CheckBox mSelectedOnlyOptionCheckBox;
        private CheckBox mAttachCamCheckBox;
        private CheckBox mAttachCamOptionCheckBox;
        private CheckBox mCamFileFolderCheckBox;
        private TextBox mCamFolderTextBox;
        private Button mBrowseCamButton;
        private CheckBox mAttachDrawingCheckBox;
        private CheckBox mAttachDrawingOptionCheckBox;
        private CheckBox mDrawingFolderCheckBox;
        private TextBox mDrawingFolderTextBox;
        private Button mBrowseDrawingButton;
        private CheckBox mAttachGanttChartsCheckBox;
        private CheckBox mAttachGanttChartsOptionCheckBox;
        private Button mUserAttributesButton;
        private TabControl mTabControl;
        private TabPage mParametersPage;
        private TabPage mProfileNamingPage;
        private CheckBox mPlateProfilesUSStyleOptionCheckBox;
        private CheckBox mPlateProfilesUSStyleCheckBox;
        private TextBox mPlateProfilePrefixesTextBox;
        private CheckBox mPlateProfilePrefixesCheckBox;
        private CheckBox mNewPlateProfilePrefixCheckBox;
        private TextBox mNewPlateProfileTextBox;
        private Button mReportPropertiesButton;
        private ToolTip mToolTip;
        /// <summary>
        /// Static, so it is shared by every instance of this form for the life of the process, not
        /// reset per dialog.
        /// </summary>
        private static bool FirstTime = true;
        private TabPage mModelPage;
        private CheckBox mSplitBoltsOptionCheckBox;
        private CheckBox mSplitBoltsCheckBox;
        private Button mDefineBoltSetButton;
        /// <summary>
        /// Bound on SelectedIndex as an Integer, so the stored value is the list position: 0 for
        /// "~", 1 for "-", 2 for "_".
        /// </summary>
        private ComboBox mReplacementCharOptionComboBox;
        private CheckBox mReplaceInvalidProfileCharsCheckBox;
        private CheckBox mReplacementCharCheckBox;
        private CheckBox mReplaceInvalidProfileCharsOptionCheckBox;

        // ReSharper restore InconsistentNaming
        // ReSharper restore UnusedMember.Local

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportPluginForm"/> class.
        /// </summary>
        public ExportPluginForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the Parameters page colour
            // (SystemColors.Control) is only set there.
            mTabControl.BackColor = mParametersPage.BackColor;

            // Replaces the designer's fixed captions with the strings resource text.
            this.mOutputPathCheckbox.Text = BIMReviewStrings.OutputFilePathCaption;
            mSelectedOnlyCheckBox.Text = BIMReviewStrings.SelectedObjectsOnlyCaption;
            mAttachDrawingCheckBox.Text = BIMReviewStrings.AttachDXFFilesCaption;
            mDrawingFolderCheckBox.Text = BIMReviewStrings.DXFFileFolderCaption;
            mAttachCamCheckBox.Text = BIMReviewStrings.AttachNCFilesCaption;
            mCamFileFolderCheckBox.Text = BIMReviewStrings.NCFileFolderCaption;
            mAttachGanttChartsCheckBox.Text = BIMReviewStrings.AttachGanttChartsCaption;
        }

        /// <summary>
        /// Enable disables profile naming options depending on state of option components
        /// </summary>
        private void ToggleProfileNamingOptions()
        {
            // Whitespace-only text counts as empty, so "  " disables the dependent inputs just as
            // "" does.
            bool enable = !string.IsNullOrWhiteSpace(mPlateProfilePrefixesTextBox.Text);
            // Only the new prefix text box and the thickness-only option depend on the prefixes;
            // their filter checkboxes stay enabled.
            mNewPlateProfileTextBox.Enabled = enable;
            mPlateProfilesUSStyleOptionCheckBox.Enabled = enable;
        }

        /// <summary>
        /// Initialising components has to be done in onload as
        /// doesn't work in the constructor which is odd.
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnLoad(System.EventArgs e)
        {
            // Base OnLoad runs first; the defaults below are set only after it returns.
            base.OnLoad(e);
            // Defaults: all four attach/selection options start checked, while the thickness-only
            // and split-bolts options start unchecked.
            SetAttributeValue(mSelectedOnlyOptionCheckBox, true);
            SetAttributeValue(mAttachDrawingOptionCheckBox, true);
            SetAttributeValue(mAttachCamOptionCheckBox, true);
            SetAttributeValue(mAttachGanttChartsOptionCheckBox, true);
            SetAttributeValue(mPlateProfilesUSStyleOptionCheckBox, false);
            SetAttributeValue(mSplitBoltsOptionCheckBox, false);
            // Called after the defaults so the enabled state reflects the prefixes text as it
            // stands once loading has set values.
            ToggleProfileNamingOptions();

            // On every load after the first in this process, the button bar and template bar get
            // different padding from the designer's values.
            if (!FirstTime)
            {
                this.mControlButtons.Padding = new System.Windows.Forms.Padding(10, 10, 10, 0);
                this.mTemplateControls.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
            }

            // Cleared after the padding check, so only the very first form loaded keeps the
            // designer padding.
            FirstTime = false;
        }
        
        /// <summary>
        /// Show help file on the F1 key press
        /// </summary>
        /// <param name="hevent">The help event described with help ids and states.</param>
        protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
        {
            string chmFile = null;

            // The help file is looked up in the folder of the assembly holding this form.
            chmFile = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            chmFile = Path.Combine(chmFile, "BIMReviewPluginHelp.chm");

            // Opens topic id "1" of the compiled help file, whichever control had focus.
            Help.ShowHelp(this, chmFile, HelpNavigator.TopicId, "1");
            // Marks F1 as handled so the event is not passed on to parent controls.
            hevent.Handled = true;
        }

        /// <summary>
        /// Handles the OkClicked event of the ControlButtons control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ControlButtons_OkClicked(object sender, System.EventArgs e)
        {
            // Apply and Modify both run while the form is still open, before Close disposes its
            // controls.
            this.Apply();
            this.Modify();
            this.Close();
        }

        /// <summary>
        /// Handles the OnClick event of the toggle button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ToggleButton_Clicked(object sender, System.EventArgs e)
        {
            this.ToggleSelection();
        }

        /// <summary>
        /// Handles the CancelClicked event of the ControlButtons control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ControlButtons_CancelClicked(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the OutputBrowseButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OutputBrowseButton_Click(object sender, System.EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                // Model info is read only to pick the dialog's start folder and to make the result
                // relative.
                var modelInfo = new Model().GetInfo();

                saveFileDialog.InitialDirectory = modelInfo.ModelPath;
                // Both entries filter on *.bswx; only the chosen index differs, and that index
                // decides the file version below.
                saveFileDialog.Filter = StruCadSystemStrings.StruWalkerFileCaption + " V8 (*.bswx)|*.bswx" + 
                                        "|" + StruCadSystemStrings.StruWalkerFileCaption + " V6 (*.bswx)|*.bswx";

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // FilterIndex is 1-based, so 1 is the first entry (labelled V8) and any other
                    // index is the second.
                    if (saveFileDialog.FilterIndex == 1)
                    {
                        // Sets a static property, so the version choice applies to later exports,
                        // not just this form.
                        BIMReviewExport.BIMReviewFileVersion = 14;
                    }
                    else
                    {
                        BIMReviewExport.BIMReviewFileVersion = 4;
                    }

                    // ReSharper disable once SuggestVarOrType_BuiltInTypes
                    string filename = saveFileDialog.FileName;

                    // A separator is added to both sides so a folder such as C:\Models\M10 is not
                    // taken as inside C:\Models\M1. Example: model C:\Models\M1, file
                    // C:\Models\M1\out\a.bswx gives "C:\Models\M1\out\" which starts with
                    // "C:\Models\M1\", so the test passes.
                    if ((Path.GetDirectoryName(filename) + Path.DirectorySeparatorChar).StartsWith(modelInfo.ModelPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar))
                    {
                        // Continuing the example, the stored path becomes .\out\a.bswx; files
                        // outside the model folder keep their full path.
                        filename = filename.Replace(modelInfo.ModelPath, ".");
                    }

                    // Written through SetAttributeValue so the bound attribute value is set along
                    // with the text box.
                    SetAttributeValue(mOutputPathTextBox, filename);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the DXF output browse button.
        /// </summary>
        /// <param name="sender">The butt on that generated the event</param>
        /// <param name="e">The event arguments</param>
        private void BrowseDrawingButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                // Cancelling the folder dialog leaves the current drawing folder value unchanged.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    SetAttributeValue(mDrawingFolderTextBox, folderBrowserDialog.SelectedPath); 
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the NC output browse button.
        /// </summary>
        /// <param name="sender">The butt on that generated the event</param>
        /// <param name="e">The event arguments</param>
        private void BrowseCamButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                // Cancelling leaves the current NC folder value unchanged.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    SetAttributeValue(mCamFolderTextBox, folderBrowserDialog.SelectedPath);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the mUserAttributesButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void UserAttributesButton_Click(object sender, EventArgs e)
        {
            // false opens the attributes form in its user-defined attributes mode; the Report
            // Properties button passes true to the same form.
            using (UserAttributesForm frm = new UserAttributesForm(false))
            {
                // Shown modally; this form waits until it closes and reads no result from it.
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Handles the Click event of the mReportPropertiesButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ReportPropertiesButton_Click(object sender, EventArgs e)
        {
            // true selects the report properties mode of the same form used for user-defined
            // attributes.
            using (UserAttributesForm frm = new UserAttributesForm(true))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Handles the AttributesLoaded event of the mTemplateControls control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TemplateControls_AttributesLoaded(object sender, EventArgs e)
        {
            // Loading a template changes the prefixes text, so dependent inputs are re-evaluated
            // here.
            ToggleProfileNamingOptions();
        }

        /// <summary>
        /// Handles the TextChanged event of the mPlateProfilePrefixesTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PlateProfilePrefixesTextBox_TextChanged(object sender, EventArgs e)
        {
            // Fires on every keystroke, so the dependent inputs enable as soon as the first
            // non-space character is typed.
            ToggleProfileNamingOptions();
        }

        /// <summary>
        /// Handles the Click event of the mDefineBoltSetButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DefineBoltSetButton_Click(object sender, EventArgs e)
        {
            using (BoltSetForm frm = new BoltSetForm())
            {
                // Modal; the bolt set definitions are handled entirely by that form.
                frm.ShowDialog();
            }
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip; it is null only if InitializeComponent never ran.
            if (disposing && components != null)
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportPluginForm));
            this.mTemplateControls = new Tekla.Structures.Dialog.UIControls.SaveLoad();
            this.mOutputPathCheckbox = new System.Windows.Forms.CheckBox();
            this.mOutputPathTextBox = new System.Windows.Forms.TextBox();
            this.mOutputBrowseButton = new System.Windows.Forms.Button();
            this.mControlButtons = new Tekla.Structures.Dialog.UIControls.OkCancel();
            this.mToggleButton = new System.Windows.Forms.Button();
            this.mSelectedOnlyCheckBox = new System.Windows.Forms.CheckBox();
            this.mSelectedOnlyOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.mAttachCamCheckBox = new System.Windows.Forms.CheckBox();
            this.mAttachCamOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.mCamFileFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.mCamFolderTextBox = new System.Windows.Forms.TextBox();
            this.mBrowseCamButton = new System.Windows.Forms.Button();
            this.mAttachDrawingCheckBox = new System.Windows.Forms.CheckBox();
            this.mAttachDrawingOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.mDrawingFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.mDrawingFolderTextBox = new System.Windows.Forms.TextBox();
            this.mBrowseDrawingButton = new System.Windows.Forms.Button();
            this.mAttachGanttChartsCheckBox = new System.Windows.Forms.CheckBox();
            this.mAttachGanttChartsOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.mUserAttributesButton = new System.Windows.Forms.Button();
            this.mTabControl = new System.Windows.Forms.TabControl();
            this.mParametersPage = new System.Windows.Forms.TabPage();
            this.mReportPropertiesButton = new System.Windows.Forms.Button();
            this.mProfileNamingPage = new System.Windows.Forms.TabPage();
            this.mNewPlateProfileTextBox = new System.Windows.Forms.TextBox();
            this.mPlateProfilePrefixesTextBox = new System.Windows.Forms.TextBox();
            this.mNewPlateProfilePrefixCheckBox = new System.Windows.Forms.CheckBox();
            this.mPlateProfilePrefixesCheckBox = new System.Windows.Forms.CheckBox();
            this.mPlateProfilesUSStyleOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.mPlateProfilesUSStyleCheckBox = new System.Windows.Forms.CheckBox();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mDefineBoltSetButton = new System.Windows.Forms.Button();
            this.mModelPage = new System.Windows.Forms.TabPage();
            this.mSplitBoltsOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.mSplitBoltsCheckBox = new System.Windows.Forms.CheckBox();
            this.mReplacementCharCheckBox = new System.Windows.Forms.CheckBox();
            this.mReplaceInvalidProfileCharsCheckBox = new System.Windows.Forms.CheckBox();
            this.mReplaceInvalidProfileCharsOptionCheckBox = new System.Windows.Forms.CheckBox();
            this.mReplacementCharOptionComboBox = new System.Windows.Forms.ComboBox();
            this.mTabControl.SuspendLayout();
            this.mParametersPage.SuspendLayout();
            this.mProfileNamingPage.SuspendLayout();
            this.mModelPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTemplateControls
            // 
            structuresExtender.SetAttributeName(this.mTemplateControls, null);
            structuresExtender.SetAttributeTypeName(this.mTemplateControls, null);
            this.mTemplateControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            structuresExtender.SetBindPropertyName(this.mTemplateControls, null);
            this.mTemplateControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.mTemplateControls.Location = new System.Drawing.Point(0, 0);
            this.mTemplateControls.Margin = new System.Windows.Forms.Padding(4);
            this.mTemplateControls.Name = "mTemplateControls";
            this.mTemplateControls.Padding = new System.Windows.Forms.Padding(12, 0, 20, 0);
            this.mTemplateControls.SaveAsText = "";
            this.mTemplateControls.Size = new System.Drawing.Size(624, 43);
            this.mTemplateControls.TabIndex = 0;
            this.mTemplateControls.AttributesLoaded += new System.EventHandler(this.TemplateControls_AttributesLoaded);
            // 
            // mOutputPathCheckbox
            // 
            structuresExtender.SetAttributeName(this.mOutputPathCheckbox, "output_file_path");
            structuresExtender.SetAttributeTypeName(this.mOutputPathCheckbox, null);
            structuresExtender.SetBindPropertyName(this.mOutputPathCheckbox, "Checked");
            this.mOutputPathCheckbox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mOutputPathCheckbox.Checked = true;
            this.mOutputPathCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mOutputPathCheckbox, true);
            this.mOutputPathCheckbox.Location = new System.Drawing.Point(6, 6);
            this.mOutputPathCheckbox.Name = "mOutputPathCheckbox";
            this.mOutputPathCheckbox.Size = new System.Drawing.Size(210, 20);
            this.mOutputPathCheckbox.TabIndex = 1;
            this.mOutputPathCheckbox.Text = "Output file path";
            this.mOutputPathCheckbox.UseVisualStyleBackColor = true;
            // 
            // mOutputPathTextBox
            // 
            this.mOutputPathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mOutputPathTextBox, "output_file_path");
            structuresExtender.SetAttributeTypeName(this.mOutputPathTextBox, "String");
            structuresExtender.SetBindPropertyName(this.mOutputPathTextBox, "Text");
            this.mOutputPathTextBox.Location = new System.Drawing.Point(219, 6);
            this.mOutputPathTextBox.Name = "mOutputPathTextBox";
            this.mOutputPathTextBox.Size = new System.Drawing.Size(345, 20);
            this.mOutputPathTextBox.TabIndex = 2;
            // 
            // mOutputBrowseButton
            // 
            this.mOutputBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mOutputBrowseButton, null);
            structuresExtender.SetAttributeTypeName(this.mOutputBrowseButton, null);
            this.mOutputBrowseButton.AutoEllipsis = true;
            structuresExtender.SetBindPropertyName(this.mOutputBrowseButton, null);
            this.mOutputBrowseButton.Location = new System.Drawing.Point(570, 6);
            this.mOutputBrowseButton.Name = "mOutputBrowseButton";
            this.mOutputBrowseButton.Size = new System.Drawing.Size(21, 20);
            this.mOutputBrowseButton.TabIndex = 3;
            this.mOutputBrowseButton.Text = "...";
            this.mOutputBrowseButton.UseVisualStyleBackColor = true;
            this.mOutputBrowseButton.Click += new System.EventHandler(this.OutputBrowseButton_Click);
            // 
            // mControlButtons
            // 
            structuresExtender.SetAttributeName(this.mControlButtons, null);
            structuresExtender.SetAttributeTypeName(this.mControlButtons, null);
            structuresExtender.SetBindPropertyName(this.mControlButtons, null);
            this.mControlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mControlButtons.Location = new System.Drawing.Point(0, 314);
            this.mControlButtons.Margin = new System.Windows.Forms.Padding(4);
            this.mControlButtons.Name = "mControlButtons";
            this.mControlButtons.Padding = new System.Windows.Forms.Padding(10, 0, 20, 10);
            this.mControlButtons.Size = new System.Drawing.Size(624, 43);
            this.mControlButtons.TabIndex = 13;
            this.mControlButtons.OkClicked += new System.EventHandler(this.ControlButtons_OkClicked);
            this.mControlButtons.CancelClicked += new System.EventHandler(this.ControlButtons_CancelClicked);
            // 
            // mToggleButton
            // 
            structuresExtender.SetAttributeName(this.mToggleButton, null);
            structuresExtender.SetAttributeTypeName(this.mToggleButton, null);
            structuresExtender.SetBindPropertyName(this.mToggleButton, null);
            this.mToggleButton.Image = ((System.Drawing.Image)(resources.GetObject("mToggleButton.Image")));
            this.mToggleButton.Location = new System.Drawing.Point(437, 326);
            this.mToggleButton.Name = "mToggleButton";
            this.mToggleButton.Size = new System.Drawing.Size(84, 24);
            this.mToggleButton.TabIndex = 12;
            this.mToggleButton.UseVisualStyleBackColor = true;
            this.mToggleButton.Visible = false;
            this.mToggleButton.Click += new System.EventHandler(this.ToggleButton_Clicked);
            // 
            // mSelectedOnlyCheckBox
            // 
            structuresExtender.SetAttributeName(this.mSelectedOnlyCheckBox, "selected_parts_only");
            structuresExtender.SetAttributeTypeName(this.mSelectedOnlyCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mSelectedOnlyCheckBox, "Checked");
            this.mSelectedOnlyCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mSelectedOnlyCheckBox.Checked = true;
            this.mSelectedOnlyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mSelectedOnlyCheckBox, true);
            this.mSelectedOnlyCheckBox.Location = new System.Drawing.Point(6, 32);
            this.mSelectedOnlyCheckBox.Name = "mSelectedOnlyCheckBox";
            this.mSelectedOnlyCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mSelectedOnlyCheckBox.TabIndex = 4;
            this.mSelectedOnlyCheckBox.Text = "Selected objects only";
            this.mSelectedOnlyCheckBox.UseVisualStyleBackColor = true;
            // 
            // mSelectedOnlyOptionCheckBox
            // 
            this.mSelectedOnlyOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mSelectedOnlyOptionCheckBox, "selected_parts_only");
            structuresExtender.SetAttributeTypeName(this.mSelectedOnlyOptionCheckBox, "Integer");
            structuresExtender.SetBindPropertyName(this.mSelectedOnlyOptionCheckBox, "Checked");
            this.mSelectedOnlyOptionCheckBox.Location = new System.Drawing.Point(222, 32);
            this.mSelectedOnlyOptionCheckBox.Name = "mSelectedOnlyOptionCheckBox";
            this.mSelectedOnlyOptionCheckBox.Size = new System.Drawing.Size(361, 20);
            this.mSelectedOnlyOptionCheckBox.TabIndex = 5;
            this.mSelectedOnlyOptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // mAttachCamCheckBox
            // 
            structuresExtender.SetAttributeName(this.mAttachCamCheckBox, "export_cam_files");
            structuresExtender.SetAttributeTypeName(this.mAttachCamCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mAttachCamCheckBox, "Checked");
            this.mAttachCamCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mAttachCamCheckBox.Checked = true;
            this.mAttachCamCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mAttachCamCheckBox, true);
            this.mAttachCamCheckBox.Location = new System.Drawing.Point(6, 110);
            this.mAttachCamCheckBox.Name = "mAttachCamCheckBox";
            this.mAttachCamCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mAttachCamCheckBox.TabIndex = 6;
            this.mAttachCamCheckBox.Text = "Attach NC files";
            this.mAttachCamCheckBox.UseVisualStyleBackColor = true;
            // 
            // mAttachCamOptionCheckBox
            // 
            this.mAttachCamOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mAttachCamOptionCheckBox, "export_cam_files");
            structuresExtender.SetAttributeTypeName(this.mAttachCamOptionCheckBox, "Integer");
            structuresExtender.SetBindPropertyName(this.mAttachCamOptionCheckBox, "Checked");
            this.mAttachCamOptionCheckBox.Location = new System.Drawing.Point(222, 110);
            this.mAttachCamOptionCheckBox.Name = "mAttachCamOptionCheckBox";
            this.mAttachCamOptionCheckBox.Size = new System.Drawing.Size(365, 20);
            this.mAttachCamOptionCheckBox.TabIndex = 7;
            this.mAttachCamOptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // mCamFileFolderCheckBox
            // 
            structuresExtender.SetAttributeName(this.mCamFileFolderCheckBox, "cam_file_folder");
            structuresExtender.SetAttributeTypeName(this.mCamFileFolderCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mCamFileFolderCheckBox, "Checked");
            this.mCamFileFolderCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mCamFileFolderCheckBox.Checked = true;
            this.mCamFileFolderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mCamFileFolderCheckBox, true);
            this.mCamFileFolderCheckBox.Location = new System.Drawing.Point(6, 136);
            this.mCamFileFolderCheckBox.Name = "mCamFileFolderCheckBox";
            this.mCamFileFolderCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mCamFileFolderCheckBox.TabIndex = 8;
            this.mCamFileFolderCheckBox.Text = "NC file folder";
            this.mCamFileFolderCheckBox.UseVisualStyleBackColor = true;
            // 
            // mCamFolderTextBox
            // 
            this.mCamFolderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mCamFolderTextBox, "cam_file_folder");
            structuresExtender.SetAttributeTypeName(this.mCamFolderTextBox, "String");
            structuresExtender.SetBindPropertyName(this.mCamFolderTextBox, "Text");
            this.mCamFolderTextBox.Location = new System.Drawing.Point(219, 136);
            this.mCamFolderTextBox.Name = "mCamFolderTextBox";
            this.mCamFolderTextBox.Size = new System.Drawing.Size(345, 20);
            this.mCamFolderTextBox.TabIndex = 9;
            // 
            // mBrowseCamButton
            // 
            this.mBrowseCamButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mBrowseCamButton, null);
            structuresExtender.SetAttributeTypeName(this.mBrowseCamButton, null);
            this.mBrowseCamButton.AutoEllipsis = true;
            structuresExtender.SetBindPropertyName(this.mBrowseCamButton, null);
            this.mBrowseCamButton.Location = new System.Drawing.Point(570, 136);
            this.mBrowseCamButton.Name = "mBrowseCamButton";
            this.mBrowseCamButton.Size = new System.Drawing.Size(21, 20);
            this.mBrowseCamButton.TabIndex = 11;
            this.mBrowseCamButton.Text = "...";
            this.mBrowseCamButton.UseVisualStyleBackColor = true;
            this.mBrowseCamButton.Click += new System.EventHandler(this.BrowseCamButton_Click);
            // 
            // mAttachDrawingCheckBox
            // 
            structuresExtender.SetAttributeName(this.mAttachDrawingCheckBox, "export_drawings");
            structuresExtender.SetAttributeTypeName(this.mAttachDrawingCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mAttachDrawingCheckBox, "Checked");
            this.mAttachDrawingCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mAttachDrawingCheckBox.Checked = true;
            this.mAttachDrawingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mAttachDrawingCheckBox, true);
            this.mAttachDrawingCheckBox.Location = new System.Drawing.Point(6, 58);
            this.mAttachDrawingCheckBox.Name = "mAttachDrawingCheckBox";
            this.mAttachDrawingCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mAttachDrawingCheckBox.TabIndex = 6;
            this.mAttachDrawingCheckBox.Text = "Attach Drawing files";
            this.mAttachDrawingCheckBox.UseVisualStyleBackColor = true;
            // 
            // mAttachDrawingOptionCheckBox
            // 
            this.mAttachDrawingOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mAttachDrawingOptionCheckBox, "export_drawings");
            structuresExtender.SetAttributeTypeName(this.mAttachDrawingOptionCheckBox, "Integer");
            structuresExtender.SetBindPropertyName(this.mAttachDrawingOptionCheckBox, "Checked");
            this.mAttachDrawingOptionCheckBox.Location = new System.Drawing.Point(222, 59);
            this.mAttachDrawingOptionCheckBox.Name = "mAttachDrawingOptionCheckBox";
            this.mAttachDrawingOptionCheckBox.Size = new System.Drawing.Size(365, 20);
            this.mAttachDrawingOptionCheckBox.TabIndex = 7;
            this.mAttachDrawingOptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // mDrawingFolderCheckBox
            // 
            structuresExtender.SetAttributeName(this.mDrawingFolderCheckBox, "drawing_file_folder");
            structuresExtender.SetAttributeTypeName(this.mDrawingFolderCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mDrawingFolderCheckBox, "Checked");
            this.mDrawingFolderCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mDrawingFolderCheckBox.Checked = true;
            this.mDrawingFolderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mDrawingFolderCheckBox, true);
            this.mDrawingFolderCheckBox.Location = new System.Drawing.Point(6, 84);
            this.mDrawingFolderCheckBox.Name = "mDrawingFolderCheckBox";
            this.mDrawingFolderCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mDrawingFolderCheckBox.TabIndex = 8;
            this.mDrawingFolderCheckBox.Text = "Drawing file folder";
            this.mDrawingFolderCheckBox.UseVisualStyleBackColor = true;
            // 
            // mDrawingFolderTextBox
            // 
            this.mDrawingFolderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mDrawingFolderTextBox, "drawing_file_folder");
            structuresExtender.SetAttributeTypeName(this.mDrawingFolderTextBox, "String");
            structuresExtender.SetBindPropertyName(this.mDrawingFolderTextBox, "Text");
            this.mDrawingFolderTextBox.Location = new System.Drawing.Point(219, 84);
            this.mDrawingFolderTextBox.Name = "mDrawingFolderTextBox";
            this.mDrawingFolderTextBox.Size = new System.Drawing.Size(345, 20);
            this.mDrawingFolderTextBox.TabIndex = 9;
            // 
            // mBrowseDrawingButton
            // 
            this.mBrowseDrawingButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mBrowseDrawingButton, null);
            structuresExtender.SetAttributeTypeName(this.mBrowseDrawingButton, null);
            this.mBrowseDrawingButton.AutoEllipsis = true;
            structuresExtender.SetBindPropertyName(this.mBrowseDrawingButton, null);
            this.mBrowseDrawingButton.Location = new System.Drawing.Point(570, 83);
            this.mBrowseDrawingButton.Name = "mBrowseDrawingButton";
            this.mBrowseDrawingButton.Size = new System.Drawing.Size(21, 20);
            this.mBrowseDrawingButton.TabIndex = 11;
            this.mBrowseDrawingButton.Text = "...";
            this.mBrowseDrawingButton.UseVisualStyleBackColor = true;
            this.mBrowseDrawingButton.Click += new System.EventHandler(this.BrowseDrawingButton_Click);
            // 
            // mAttachGanttChartsCheckBox
            // 
            structuresExtender.SetAttributeName(this.mAttachGanttChartsCheckBox, "export_gantt_charts");
            structuresExtender.SetAttributeTypeName(this.mAttachGanttChartsCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mAttachGanttChartsCheckBox, "Checked");
            this.mAttachGanttChartsCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mAttachGanttChartsCheckBox.Checked = true;
            this.mAttachGanttChartsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mAttachGanttChartsCheckBox, true);
            this.mAttachGanttChartsCheckBox.Location = new System.Drawing.Point(6, 162);
            this.mAttachGanttChartsCheckBox.Name = "mAttachGanttChartsCheckBox";
            this.mAttachGanttChartsCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mAttachGanttChartsCheckBox.TabIndex = 6;
            this.mAttachGanttChartsCheckBox.Text = "Attach Gantt charts";
            this.mAttachGanttChartsCheckBox.UseVisualStyleBackColor = true;
            // 
            // mAttachGanttChartsOptionCheckBox
            // 
            this.mAttachGanttChartsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mAttachGanttChartsOptionCheckBox, "export_gantt_charts");
            structuresExtender.SetAttributeTypeName(this.mAttachGanttChartsOptionCheckBox, "Integer");
            structuresExtender.SetBindPropertyName(this.mAttachGanttChartsOptionCheckBox, "Checked");
            this.mAttachGanttChartsOptionCheckBox.Location = new System.Drawing.Point(222, 162);
            this.mAttachGanttChartsOptionCheckBox.Name = "mAttachGanttChartsOptionCheckBox";
            this.mAttachGanttChartsOptionCheckBox.Size = new System.Drawing.Size(365, 20);
            this.mAttachGanttChartsOptionCheckBox.TabIndex = 7;
            this.mAttachGanttChartsOptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // mUserAttributesButton
            // 
            structuresExtender.SetAttributeName(this.mUserAttributesButton, null);
            structuresExtender.SetAttributeTypeName(this.mUserAttributesButton, null);
            structuresExtender.SetBindPropertyName(this.mUserAttributesButton, null);
            this.mUserAttributesButton.Location = new System.Drawing.Point(4, 189);
            this.mUserAttributesButton.Name = "mUserAttributesButton";
            this.mUserAttributesButton.Size = new System.Drawing.Size(144, 23);
            this.mUserAttributesButton.TabIndex = 15;
            this.mUserAttributesButton.Text = "User-defined attributes...";
            this.mToolTip.SetToolTip(this.mUserAttributesButton, "Specify which attributes from bespoke roles and inp files you would like  to be ex" +
                    "ported with the bswx file.");
            this.mUserAttributesButton.UseVisualStyleBackColor = true;
            this.mUserAttributesButton.Click += new System.EventHandler(this.UserAttributesButton_Click);
            // 
            // mTabControl
            // 
            this.mTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mTabControl, null);
            structuresExtender.SetAttributeTypeName(this.mTabControl, null);
            structuresExtender.SetBindPropertyName(this.mTabControl, null);
            this.mTabControl.Controls.Add(this.mParametersPage);
            this.mTabControl.Controls.Add(this.mProfileNamingPage);
            this.mTabControl.Controls.Add(this.mModelPage);
            this.mTabControl.Location = new System.Drawing.Point(12, 50);
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SelectedIndex = 0;
            this.mTabControl.Size = new System.Drawing.Size(602, 264);
            this.mTabControl.TabIndex = 16;
            // 
            // mParametersPage
            // 
            structuresExtender.SetAttributeName(this.mParametersPage, null);
            structuresExtender.SetAttributeTypeName(this.mParametersPage, null);
            this.mParametersPage.BackColor = System.Drawing.SystemColors.Control;
            structuresExtender.SetBindPropertyName(this.mParametersPage, null);
            this.mParametersPage.Controls.Add(this.mOutputPathCheckbox);
            this.mParametersPage.Controls.Add(this.mReportPropertiesButton);
            this.mParametersPage.Controls.Add(this.mUserAttributesButton);
            this.mParametersPage.Controls.Add(this.mOutputPathTextBox);
            this.mParametersPage.Controls.Add(this.mBrowseDrawingButton);
            this.mParametersPage.Controls.Add(this.mOutputBrowseButton);
            this.mParametersPage.Controls.Add(this.mBrowseCamButton);
            this.mParametersPage.Controls.Add(this.mSelectedOnlyCheckBox);
            this.mParametersPage.Controls.Add(this.mDrawingFolderTextBox);
            this.mParametersPage.Controls.Add(this.mSelectedOnlyOptionCheckBox);
            this.mParametersPage.Controls.Add(this.mCamFolderTextBox);
            this.mParametersPage.Controls.Add(this.mAttachCamCheckBox);
            this.mParametersPage.Controls.Add(this.mDrawingFolderCheckBox);
            this.mParametersPage.Controls.Add(this.mAttachDrawingCheckBox);
            this.mParametersPage.Controls.Add(this.mCamFileFolderCheckBox);
            this.mParametersPage.Controls.Add(this.mAttachGanttChartsCheckBox);
            this.mParametersPage.Controls.Add(this.mAttachDrawingOptionCheckBox);
            this.mParametersPage.Controls.Add(this.mAttachCamOptionCheckBox);
            this.mParametersPage.Controls.Add(this.mAttachGanttChartsOptionCheckBox);
            this.mParametersPage.Location = new System.Drawing.Point(4, 22);
            this.mParametersPage.Name = "mParametersPage";
            this.mParametersPage.Padding = new System.Windows.Forms.Padding(3);
            this.mParametersPage.Size = new System.Drawing.Size(594, 238);
            this.mParametersPage.TabIndex = 0;
            this.mParametersPage.Text = "Parameters";
            // 
            // mReportPropertiesButton
            // 
            structuresExtender.SetAttributeName(this.mReportPropertiesButton, null);
            structuresExtender.SetAttributeTypeName(this.mReportPropertiesButton, null);
            structuresExtender.SetBindPropertyName(this.mReportPropertiesButton, null);
            this.mReportPropertiesButton.Location = new System.Drawing.Point(154, 189);
            this.mReportPropertiesButton.Name = "mReportPropertiesButton";
            this.mReportPropertiesButton.Size = new System.Drawing.Size(144, 23);
            this.mReportPropertiesButton.TabIndex = 15;
            this.mReportPropertiesButton.Text = "Report Properties...";
            this.mToolTip.SetToolTip(this.mReportPropertiesButton, "Specify which properties from xsr reports you would like  to be exported with the " +
                    "bswx file.");
            this.mReportPropertiesButton.UseVisualStyleBackColor = true;
            this.mReportPropertiesButton.Click += new System.EventHandler(this.ReportPropertiesButton_Click);
            // 
            // mProfileNamingPage
            // 
            structuresExtender.SetAttributeName(this.mProfileNamingPage, null);
            structuresExtender.SetAttributeTypeName(this.mProfileNamingPage, null);
            this.mProfileNamingPage.BackColor = System.Drawing.SystemColors.Control;
            structuresExtender.SetBindPropertyName(this.mProfileNamingPage, null);
            this.mProfileNamingPage.Controls.Add(this.mReplacementCharOptionComboBox);
            this.mProfileNamingPage.Controls.Add(this.mNewPlateProfileTextBox);
            this.mProfileNamingPage.Controls.Add(this.mPlateProfilePrefixesTextBox);
            this.mProfileNamingPage.Controls.Add(this.mNewPlateProfilePrefixCheckBox);
            this.mProfileNamingPage.Controls.Add(this.mReplaceInvalidProfileCharsCheckBox);
            this.mProfileNamingPage.Controls.Add(this.mPlateProfilePrefixesCheckBox);
            this.mProfileNamingPage.Controls.Add(this.mReplacementCharCheckBox);
            this.mProfileNamingPage.Controls.Add(this.mReplaceInvalidProfileCharsOptionCheckBox);
            this.mProfileNamingPage.Controls.Add(this.mPlateProfilesUSStyleOptionCheckBox);
            this.mProfileNamingPage.Controls.Add(this.mPlateProfilesUSStyleCheckBox);
            this.mProfileNamingPage.Location = new System.Drawing.Point(4, 22);
            this.mProfileNamingPage.Name = "mProfileNamingPage";
            this.mProfileNamingPage.Padding = new System.Windows.Forms.Padding(3);
            this.mProfileNamingPage.Size = new System.Drawing.Size(594, 238);
            this.mProfileNamingPage.TabIndex = 1;
            this.mProfileNamingPage.Text = "Profile Naming";
            // 
            // mNewPlateProfileTextBox
            // 
            this.mNewPlateProfileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mNewPlateProfileTextBox, "new_prefix");
            structuresExtender.SetAttributeTypeName(this.mNewPlateProfileTextBox, "String");
            structuresExtender.SetBindPropertyName(this.mNewPlateProfileTextBox, "Text");
            this.mNewPlateProfileTextBox.Location = new System.Drawing.Point(222, 58);
            this.mNewPlateProfileTextBox.Name = "mNewPlateProfileTextBox";
            this.mNewPlateProfileTextBox.Size = new System.Drawing.Size(366, 20);
            this.mNewPlateProfileTextBox.TabIndex = 3;
            this.mToolTip.SetToolTip(this.mNewPlateProfileTextBox, "If prefiex is entered all flat profiles found with specified prefixes will have t" +
                    "heir prefix changed to that e.g. entering P, PLT10*250  becomes P10*250");
            // 
            // mPlateProfilePrefixesTextBox
            // 
            this.mPlateProfilePrefixesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mPlateProfilePrefixesTextBox, "plate_prefixes");
            structuresExtender.SetAttributeTypeName(this.mPlateProfilePrefixesTextBox, "String");
            structuresExtender.SetBindPropertyName(this.mPlateProfilePrefixesTextBox, "Text");
            this.mPlateProfilePrefixesTextBox.Location = new System.Drawing.Point(222, 6);
            this.mPlateProfilePrefixesTextBox.Name = "mPlateProfilePrefixesTextBox";
            this.mPlateProfilePrefixesTextBox.Size = new System.Drawing.Size(366, 20);
            this.mPlateProfilePrefixesTextBox.TabIndex = 3;
            this.mToolTip.SetToolTip(this.mPlateProfilePrefixesTextBox, "List of comma separated plate profile prefixes to perform operations on, e.g. PLT" +
                    ", FLT ");
            this.mPlateProfilePrefixesTextBox.TextChanged += new System.EventHandler(this.PlateProfilePrefixesTextBox_TextChanged);
            // 
            // mNewPlateProfilePrefixCheckBox
            // 
            structuresExtender.SetAttributeName(this.mNewPlateProfilePrefixCheckBox, "new_prefix");
            structuresExtender.SetAttributeTypeName(this.mNewPlateProfilePrefixCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mNewPlateProfilePrefixCheckBox, "Checked");
            this.mNewPlateProfilePrefixCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mNewPlateProfilePrefixCheckBox.Checked = true;
            this.mNewPlateProfilePrefixCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mNewPlateProfilePrefixCheckBox, true);
            this.mNewPlateProfilePrefixCheckBox.Location = new System.Drawing.Point(6, 58);
            this.mNewPlateProfilePrefixCheckBox.Name = "mNewPlateProfilePrefixCheckBox";
            this.mNewPlateProfilePrefixCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mNewPlateProfilePrefixCheckBox.TabIndex = 2;
            this.mNewPlateProfilePrefixCheckBox.Text = "New plate profile prefix";
            this.mToolTip.SetToolTip(this.mNewPlateProfilePrefixCheckBox, "If prefiex is entered all flat profiles found with specified prefixes will have t" +
                    "heir prefix changed to that e.g. entering P, PLT10*250  becomes P10*250");
            this.mNewPlateProfilePrefixCheckBox.UseVisualStyleBackColor = true;
            // 
            // mPlateProfilePrefixesCheckBox
            // 
            structuresExtender.SetAttributeName(this.mPlateProfilePrefixesCheckBox, "plate_prefixes");
            structuresExtender.SetAttributeTypeName(this.mPlateProfilePrefixesCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mPlateProfilePrefixesCheckBox, "Checked");
            this.mPlateProfilePrefixesCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mPlateProfilePrefixesCheckBox.Checked = true;
            this.mPlateProfilePrefixesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mPlateProfilePrefixesCheckBox, true);
            this.mPlateProfilePrefixesCheckBox.Location = new System.Drawing.Point(6, 6);
            this.mPlateProfilePrefixesCheckBox.Name = "mPlateProfilePrefixesCheckBox";
            this.mPlateProfilePrefixesCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mPlateProfilePrefixesCheckBox.TabIndex = 2;
            this.mPlateProfilePrefixesCheckBox.Text = "Existing plate profile prefixes";
            this.mToolTip.SetToolTip(this.mPlateProfilePrefixesCheckBox, "List of comma separated plate profile prefixes to perform operations on, e.g. PLT" +
                    ", FLT ");
            this.mPlateProfilePrefixesCheckBox.UseVisualStyleBackColor = true;
            // 
            // mPlateProfilesUSStyleOptionCheckBox
            // 
            this.mPlateProfilesUSStyleOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mPlateProfilesUSStyleOptionCheckBox, "plates_us_style");
            structuresExtender.SetAttributeTypeName(this.mPlateProfilesUSStyleOptionCheckBox, "Integer");
            structuresExtender.SetBindPropertyName(this.mPlateProfilesUSStyleOptionCheckBox, "Checked");
            this.mPlateProfilesUSStyleOptionCheckBox.Location = new System.Drawing.Point(222, 32);
            this.mPlateProfilesUSStyleOptionCheckBox.Name = "mPlateProfilesUSStyleOptionCheckBox";
            this.mPlateProfilesUSStyleOptionCheckBox.Size = new System.Drawing.Size(366, 20);
            this.mPlateProfilesUSStyleOptionCheckBox.TabIndex = 1;
            this.mToolTip.SetToolTip(this.mPlateProfilesUSStyleOptionCheckBox, "If checked all flat profiles found with specified prefixes will have their profil" +
                    "e shortened to have thickness as the only dimension e.g. PLT10*250 becomes PLT10" +
                    "");
            this.mPlateProfilesUSStyleOptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // mPlateProfilesUSStyleCheckBox
            // 
            structuresExtender.SetAttributeName(this.mPlateProfilesUSStyleCheckBox, "plates_us_style");
            structuresExtender.SetAttributeTypeName(this.mPlateProfilesUSStyleCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mPlateProfilesUSStyleCheckBox, "Checked");
            this.mPlateProfilesUSStyleCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mPlateProfilesUSStyleCheckBox.Checked = true;
            this.mPlateProfilesUSStyleCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mPlateProfilesUSStyleCheckBox, true);
            this.mPlateProfilesUSStyleCheckBox.Location = new System.Drawing.Point(6, 32);
            this.mPlateProfilesUSStyleCheckBox.Name = "mPlateProfilesUSStyleCheckBox";
            this.mPlateProfilesUSStyleCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mPlateProfilesUSStyleCheckBox.TabIndex = 0;
            this.mPlateProfilesUSStyleCheckBox.Text = "Plate profile use thickness only";
            this.mToolTip.SetToolTip(this.mPlateProfilesUSStyleCheckBox, "If checked all flat profiles found with specified prefixes will have their profil" +
                    "e shortened to have thickness as the only dimension e.g. PLT10*250 becomes PLT10" +
                    "");
            this.mPlateProfilesUSStyleCheckBox.UseVisualStyleBackColor = true;
            // 
            // mDefineBoltSetButton
            // 
            structuresExtender.SetAttributeName(this.mDefineBoltSetButton, null);
            structuresExtender.SetAttributeTypeName(this.mDefineBoltSetButton, null);
            structuresExtender.SetBindPropertyName(this.mDefineBoltSetButton, null);
            this.mDefineBoltSetButton.Location = new System.Drawing.Point(6, 32);
            this.mDefineBoltSetButton.Name = "mDefineBoltSetButton";
            this.mDefineBoltSetButton.Size = new System.Drawing.Size(104, 23);
            this.mDefineBoltSetButton.TabIndex = 4;
            this.mDefineBoltSetButton.Text = "Define bolt sets";
            this.mDefineBoltSetButton.UseVisualStyleBackColor = true;
            this.mDefineBoltSetButton.Click += new System.EventHandler(this.DefineBoltSetButton_Click);
            // 
            // mModelPage
            // 
            structuresExtender.SetAttributeName(this.mModelPage, null);
            structuresExtender.SetAttributeTypeName(this.mModelPage, null);
            structuresExtender.SetBindPropertyName(this.mModelPage, null);
            this.mModelPage.Controls.Add(this.mDefineBoltSetButton);
            this.mModelPage.Controls.Add(this.mSplitBoltsOptionCheckBox);
            this.mModelPage.Controls.Add(this.mSplitBoltsCheckBox);
            this.mModelPage.Location = new System.Drawing.Point(4, 22);
            this.mModelPage.Name = "mModelPage";
            this.mModelPage.Padding = new System.Windows.Forms.Padding(3);
            this.mModelPage.Size = new System.Drawing.Size(594, 238);
            this.mModelPage.TabIndex = 2;
            this.mModelPage.Text = "Model";
            // 
            // mSplitBoltsOptionCheckBox
            // 
            this.mSplitBoltsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mSplitBoltsOptionCheckBox, "split_bolts");
            structuresExtender.SetAttributeTypeName(this.mSplitBoltsOptionCheckBox, "Integer");
            structuresExtender.SetBindPropertyName(this.mSplitBoltsOptionCheckBox, "Checked");
            this.mSplitBoltsOptionCheckBox.Location = new System.Drawing.Point(222, 6);
            this.mSplitBoltsOptionCheckBox.Name = "mSplitBoltsOptionCheckBox";
            this.mSplitBoltsOptionCheckBox.Size = new System.Drawing.Size(366, 20);
            this.mSplitBoltsOptionCheckBox.TabIndex = 3;
            this.mToolTip.SetToolTip(this.mSplitBoltsOptionCheckBox, "If checked all flat profiles found with specified prefixes will have their profil" +
                    "e shortened to have thickness as the only dimension e.g. PLT10*250 becomes PLT10" +
                    "");
            this.mSplitBoltsOptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // mSplitBoltsCheckBox
            // 
            structuresExtender.SetAttributeName(this.mSplitBoltsCheckBox, "split_bolts");
            structuresExtender.SetAttributeTypeName(this.mSplitBoltsCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mSplitBoltsCheckBox, "Checked");
            this.mSplitBoltsCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mSplitBoltsCheckBox.Checked = true;
            this.mSplitBoltsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mSplitBoltsCheckBox, true);
            this.mSplitBoltsCheckBox.Location = new System.Drawing.Point(6, 6);
            this.mSplitBoltsCheckBox.Name = "mSplitBoltsCheckBox";
            this.mSplitBoltsCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mSplitBoltsCheckBox.TabIndex = 2;
            this.mSplitBoltsCheckBox.Text = "Split bolts into individual components";
            this.mToolTip.SetToolTip(this.mSplitBoltsCheckBox, "If checked all flat profiles found with specified prefixes will have their profil" +
                    "e shortened to have thickness as the only dimension e.g. PLT10*250 becomes PLT10" +
                    "");
            this.mSplitBoltsCheckBox.UseVisualStyleBackColor = true;
            // 
            // mReplacementCharCheckBox
            // 
            structuresExtender.SetAttributeName(this.mReplacementCharCheckBox, "replacement_char");
            structuresExtender.SetAttributeTypeName(this.mReplacementCharCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mReplacementCharCheckBox, "Checked");
            this.mReplacementCharCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mReplacementCharCheckBox.Checked = true;
            this.mReplacementCharCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mReplacementCharCheckBox, true);
            this.mReplacementCharCheckBox.Location = new System.Drawing.Point(6, 110);
            this.mReplacementCharCheckBox.Name = "mReplacementCharCheckBox";
            this.mReplacementCharCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mReplacementCharCheckBox.TabIndex = 0;
            this.mReplacementCharCheckBox.Text = "Substitute profile character";
            this.mReplacementCharCheckBox.UseVisualStyleBackColor = true;
            // 
            // mReplaceInvalidProfileCharsCheckBox
            // 
            structuresExtender.SetAttributeName(this.mReplaceInvalidProfileCharsCheckBox, "invalid_chars");
            structuresExtender.SetAttributeTypeName(this.mReplaceInvalidProfileCharsCheckBox, null);
            structuresExtender.SetBindPropertyName(this.mReplaceInvalidProfileCharsCheckBox, "Checked");
            this.mReplaceInvalidProfileCharsCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mReplaceInvalidProfileCharsCheckBox.Checked = true;
            this.mReplaceInvalidProfileCharsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            structuresExtender.SetIsFilter(this.mReplaceInvalidProfileCharsCheckBox, true);
            this.mReplaceInvalidProfileCharsCheckBox.Location = new System.Drawing.Point(6, 84);
            this.mReplaceInvalidProfileCharsCheckBox.Name = "mReplaceInvalidProfileCharsCheckBox";
            this.mReplaceInvalidProfileCharsCheckBox.Size = new System.Drawing.Size(210, 20);
            this.mReplaceInvalidProfileCharsCheckBox.TabIndex = 2;
            this.mReplaceInvalidProfileCharsCheckBox.Text = "Replace invalid profile characters";
            this.mReplaceInvalidProfileCharsCheckBox.UseVisualStyleBackColor = true;
            // 
            // mReplaceInvalidProfileCharsOptionCheckBox
            // 
            this.mReplaceInvalidProfileCharsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mReplaceInvalidProfileCharsOptionCheckBox, "invalid_chars");
            structuresExtender.SetAttributeTypeName(this.mReplaceInvalidProfileCharsOptionCheckBox, "Integer");
            structuresExtender.SetBindPropertyName(this.mReplaceInvalidProfileCharsOptionCheckBox, "Checked");
            this.mReplaceInvalidProfileCharsOptionCheckBox.Location = new System.Drawing.Point(222, 84);
            this.mReplaceInvalidProfileCharsOptionCheckBox.Name = "mReplaceInvalidProfileCharsOptionCheckBox";
            this.mReplaceInvalidProfileCharsOptionCheckBox.Size = new System.Drawing.Size(366, 20);
            this.mReplaceInvalidProfileCharsOptionCheckBox.TabIndex = 1;
            this.mReplaceInvalidProfileCharsOptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // mReplacementCharOptionComboBox
            // 
            this.mReplacementCharOptionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            structuresExtender.SetAttributeName(this.mReplacementCharOptionComboBox, "replacement_char");
            structuresExtender.SetAttributeTypeName(this.mReplacementCharOptionComboBox, "Integer");
            structuresExtender.SetBindPropertyName(this.mReplacementCharOptionComboBox, "SelectedIndex");
            this.mReplacementCharOptionComboBox.FormattingEnabled = true;
            this.mReplacementCharOptionComboBox.Items.AddRange(new object[] {
            "~",
            "-",
            "_"});
            this.mReplacementCharOptionComboBox.Location = new System.Drawing.Point(222, 110);
            this.mReplacementCharOptionComboBox.Name = "mReplacementCharOptionComboBox";
            this.mReplacementCharOptionComboBox.Size = new System.Drawing.Size(366, 21);
            this.mReplacementCharOptionComboBox.TabIndex = 4;
            // 
            // ExportPluginForm
            // 
            structuresExtender.SetAttributeName(this, null);
            structuresExtender.SetAttributeTypeName(this, null);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            structuresExtender.SetBindPropertyName(this, null);
            this.ClientSize = new System.Drawing.Size(624, 357);
            this.Controls.Add(this.mTabControl);
            this.Controls.Add(this.mToggleButton);
            this.Controls.Add(this.mControlButtons);
            this.Controls.Add(this.mTemplateControls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(640, 395);
            this.MinimumSize = new System.Drawing.Size(640, 395);
            this.Name = "ExportPluginForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BIMReviewExportPlugin";
            this.mTabControl.ResumeLayout(false);
            this.mParametersPage.ResumeLayout(false);
            this.mParametersPage.PerformLayout();
            this.mProfileNamingPage.ResumeLayout(false);
            this.mProfileNamingPage.PerformLayout();
            this.mModelPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
