// Stand-in for the host's Open API (plug-in dialogs): saves the dialog's values under a name and loads them back.
namespace Tekla.Structures.Dialog.UIControls
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// A combo of saved names with Load, Save and Save as (under the name in the text box). The values go to the
    /// file "name.FormType" in the model folder (TEKLA_MODEL_PATH, or the temp folder when unset).
    /// </summary>
    public class SaveLoad : UserControl
    {
        #region Fields

        private readonly ComboBox mNamesComboBox = new ComboBox { Width = 120 };
        private readonly TextBox mSaveAsTextBox = new TextBox { Width = 100 };

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveLoad"/> class.
        /// </summary>
        public SaveLoad()
        {
            Button load = new Button { Text = "Load", Width = 60 };
            Button save = new Button { Text = "Save", Width = 60 };
            Button saveAs = new Button { Text = "Save as", Width = 60 };
            load.Click += (sender, e) =>
            {
                ((PluginFormBase)FindForm()).LoadValues(FilePath(mNamesComboBox.Text));
                AttributesLoaded?.Invoke(this, EventArgs.Empty);
            };
            save.Click += (sender, e) => Save(mNamesComboBox.Text);
            saveAs.Click += (sender, e) => Save(SaveAsText);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { mNamesComboBox, load, save, saveAs, mSaveAsTextBox });
            Controls.Add(panel);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when saved values have been loaded into the dialog.
        /// </summary>
        public event EventHandler AttributesLoaded;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name to save under with Save as.
        /// </summary>
        public string SaveAsText
        {
            get { return mSaveAsTextBox.Text; }
            set { mSaveAsTextBox.Text = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lists the names saved for this dialog.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (string file in Directory.GetFiles(Folder(), "*." + FindForm().GetType().Name))
            {
                mNamesComboBox.Items.Add(Path.GetFileNameWithoutExtension(file));
            }
        }

        /// <summary>
        /// Saves the dialog's values under the name and selects the name.
        /// </summary>
        private void Save(string name)
        {
            ((PluginFormBase)FindForm()).SaveValues(FilePath(name));
            if (!mNamesComboBox.Items.Contains(name))
            {
                mNamesComboBox.Items.Add(name);
            }

            mNamesComboBox.Text = name;
        }

        /// <summary>
        /// Gets the file the values saved under the name are in.
        /// </summary>
        private string FilePath(string name)
        {
            return Path.Combine(Folder(), name + "." + FindForm().GetType().Name);
        }

        /// <summary>
        /// Gets the model folder, or the temp folder when no model is named.
        /// </summary>
        private static string Folder()
        {
            return Environment.GetEnvironmentVariable("TEKLA_MODEL_PATH") ?? Path.GetTempPath();
        }

        #endregion
    }
}
