namespace PluginDialogHost
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Does the host's part for the plug-in dialogs: shows the named form of BIMReview; its OK runs the plug-in.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Usage: PluginDialogHost ExportPluginForm|ImportPluginForm
        /// </summary>
        /// <param name="args">The form's type name in the namespace BIMReview.</param>
        [STAThread]
        private static void Main(string[] args)
        {
            Type formType = typeof(BIMReview.ExportPluginForm).Assembly.GetType("BIMReview." + args[0], true);
            Application.EnableVisualStyles();
            Application.Run((Form)Activator.CreateInstance(formType));
        }
    }
}
