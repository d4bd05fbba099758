// Stand-in for the host's Open API (plug-in dialogs): the OK and Cancel buttons of a plug-in dialog.
namespace Tekla.Structures.Dialog.UIControls
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// OK on the left and Cancel on the right, raising <see cref="OkClicked"/> and <see cref="CancelClicked"/>.
    /// </summary>
    public class OkCancel : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OkCancel"/> class.
        /// </summary>
        public OkCancel()
        {
            Button ok = new Button { Text = "OK", Dock = DockStyle.Left };
            Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Right };
            ok.Click += (sender, e) => OkClicked?.Invoke(this, EventArgs.Empty);
            cancel.Click += (sender, e) => CancelClicked?.Invoke(this, EventArgs.Empty);
            Controls.Add(ok);
            Controls.Add(cancel);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when OK is clicked.
        /// </summary>
        public event EventHandler OkClicked;

        /// <summary>
        /// Occurs when Cancel is clicked.
        /// </summary>
        public event EventHandler CancelClicked;

        #endregion
    }
}
