using System;
using System.Windows.Forms;
using AC.Applications.StruWalker.Controls;
using Tekla.Structures;
using Tekla.Structures.Model;

namespace BIMReview
{
    /// <summary>
    /// Reads a review file back and writes its user attribute values onto the model's parts and
    /// assemblies, found by the identifier the export wrote under "ID".
    /// </summary>
    internal sealed class BIMReviewImport
    {
        #region Fields

        private const string IdentifierAttributeKey = "ID";

        #endregion

        #region Methods

        /// <summary>
        /// Asks for a review file and imports it.
        /// </summary>
        public void ImportStruWalkerFile()
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Filter = "BIM-Review file (*.bswx)|*.bswx";

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    ImportStruWalkerFile(fileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Writes the user attribute values of every entity and assembly in the file onto the part
        /// or assembly with the same identifier, modifies each and commits the model. Objects that
        /// are no longer in the model are skipped. A file that cannot be read gives a message.
        /// </summary>
        public void ImportStruWalkerFile(string path)
        {
            StruWalkerDocument struwalkerDocument;
            try
            {
                struwalkerDocument = StruWalkerDocument.DeserializeFromFile(path, StruWalkerDocument.FileFormat.Zip);
            }
            catch (Exception ex)
            {
                MessageBox.Show(path + " is not a readable BIM-Review file: " + ex.Message, "BIMReview");
                return;
            }

            var teklaModel = new Model();
            if (!teklaModel.GetConnectionStatus())
            {
                MessageBox.Show("No model is open.", "BIMReview");
                return;
            }

            var userAttributeLogic = new UserAttributeLogic();

            // Attributes added through the attribute list are imported as well as the built-in ones.
            userAttributeLogic.LoadExportAttributesFromFile(teklaModel.GetInfo().ModelPath);

            foreach (StruWalkerModel struwalkerModel in struwalkerDocument.Models)
            {
                foreach (Entity entity in struwalkerModel.Entities)
                {
                    if (entity.GetAttribute(IdentifierAttributeKey, out int id)
                        && teklaModel.SelectModelObject(new Identifier(id)) is Part teklaPart)
                    {
                        userAttributeLogic.ExtractUserAttributes(teklaPart, entity, struwalkerModel);
                        teklaPart.Modify();
                    }
                }

                foreach (AC.Applications.StruWalker.Controls.Assembly assembly in struwalkerModel.Assemblies)
                {
                    if (assembly.GetAttribute(IdentifierAttributeKey, out int id)
                        && teklaModel.SelectModelObject(new Identifier(id)) is Tekla.Structures.Model.Assembly teklaAssembly)
                    {
                        userAttributeLogic.ExtractUserAttributes(teklaAssembly, assembly, struwalkerModel);
                        teklaAssembly.Modify();
                    }
                }
            }

            teklaModel.CommitChanges();
        }

        #endregion
    }
}
