/*
 * Finds a part's bolt holes by intersecting each bolt's axis with the part's solid, and stores one
 * HoleCollection per bolt group, keyed by the group's ID. Groups with countersunk bolts or slotted
 * holes are flagged complex and also registered in the BoltHoleManager's ComplexBoltGroups, so one
 * bolt group seen from several parts gathers each part's collection. EliminateHoles then compares
 * the holes of different groups and marks the ones that are contained. The file also holds the
 * import plugin dialog bound to an input_file_path attribute, a case-insensitive string comparer,
 * and the AxisZ/ToVector geometry helpers the hole code relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Geometry3d;
using TSPart = Tekla.Structures.Model.Part;
using OP = Tekla.Structures.Model.Operations.Operation;
using TSM = Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model;
using BIMReview;

namespace BIMReview
{
    /// <summary>
    /// Holds the holes that one bolt group cuts through one solid, together with the group's hole
    /// radius, its complexity flags and its coordinate system.
    /// </summary>
    internal class HoleCollection : List<BoltHole>
    {
        internal HoleCollection(BoltGroup boltGroup, Solid solid, BoltHoleManager boltHoleManager)
        {
            BoltGroupCoords = boltGroup.GetCoordinateSystem();

            Hashtable groupHash = new Hashtable();
            boltGroup.GetStringReportProperties(new ArrayList() { "NAME" }, ref groupHash);
            string bolttype = groupHash["NAME"] as string;
            // The radius covers bolt size plus tolerance; for example, size 20 and tolerance 2
            // give 0.5 * 22 = 11.
            Radius = 0.5 * (boltGroup.BoltSize + boltGroup.Tolerance);

            Countersunk = false;

            // Countersunk bolts make the group both complex and countersunk.
            if (boltHoleManager.GetBoltType(bolttype) == ScrewItemType.BoltCSK)
            {
                Complex = true;

                Countersunk = true;
            }

            // A group counts as slotted only when at least one of the five hole flags is set and
            // it has a positive slot in X or Y.
            if(boltGroup.Hole1 || boltGroup.Hole2 || boltGroup.Hole3 || boltGroup.Hole4 || boltGroup.Hole5)
            {
                if(boltGroup.SlottedHoleX > 0 || boltGroup.SlottedHoleY > 0)
                {
                    Complex = true;
                }
            }

            Vector lookDir = BoltGroupCoords.AxisZ();
            foreach (Point holePoint in boltGroup.BoltPositions)
            {
                // The probe segment is CutLength long and centred on the bolt position along the
                // group's Z axis.
                Point holeRight = holePoint + 0.5 * boltGroup.CutLength * lookDir;
                Point holeLeft = holePoint - 0.5 * boltGroup.CutLength * lookDir;

                ArrayList intersections = solid.Intersect(new LineSegment(holeRight, holeLeft));
                // Only a segment that crosses the solid exactly twice gives a hole; bolts whose
                // axis misses this part, or meets it some other number of times, are skipped.
                if (intersections.Count == 2)
                {
                    Point intersection1 = intersections[0] as Point;
                    Point intersection2 = intersections[1] as Point;

                    double zDistance1 = lookDir.Dot((intersection1 - BoltGroupCoords.Origin).ToVector());
                    double zDistance2 = lookDir.Dot((intersection2 - BoltGroupCoords.Origin).ToVector());

                    // Each hole's first point is the one lying farther along Z; if the
                    // intersections sit at z = 30 and z = 10, the hole is built as (z30 point, z10
                    // point).
                    if (zDistance1 > zDistance2)
                    {
                        this.Add(new BoltHole(intersection1, intersection2));
                    }
                    else
                    {
                        this.Add(new BoltHole(intersection2, intersection1));
                    }
                }
            }
        }


        internal bool Countersunk { get; set; }

        internal double Radius { get; set; }

        internal bool Complex { get; set; }

        internal CoordinateSystem BoltGroupCoords { get; set; }

        internal SlotDefinition SlotDefinition { get; set; }
    }

    /// <summary>
    /// Gathers the hole collections of every bolt group attached to a part and records whether any
    /// of those groups is complex.
    /// </summary>
    internal class HoleGroupCollection
    {
        internal HoleGroupCollection(TSM.Part part, Solid solid, BoltHoleManager boltHoleManager)
        {
            HoleCollections = new Dictionary<int, HoleCollection>();
            ContainsComplex = false;

            ModelObjectEnumerator boltIterator = part.GetBolts();
            while (boltIterator.MoveNext())
            {
                TSM.BoltGroup boltGroup = boltIterator.Current as TSM.BoltGroup;

                // Objects that are not bolt groups and groups with ID 0 are skipped, and the
                // ContainsKey check means only the first group with a given ID is used.
                if (boltGroup != null && boltGroup.Identifier.ID != 0)
                {
                    if (!this.HoleCollections.ContainsKey(boltGroup.Identifier.ID))
                    {
                        HoleCollection holeCollection = new HoleCollection(boltGroup, solid, boltHoleManager);
                        this.HoleCollections.Add(boltGroup.Identifier.ID, holeCollection);

                        if (holeCollection.Complex)
                        {
                            ContainsComplex = true;

                            ComplexBoltGroup complexBoltGroup;

                            // The manager's dictionary is shared across parts, so the
                            // ComplexBoltGroup is created only the first time an ID is seen; every
                            // part after that appends its own HoleCollection to it.
                            if (!boltHoleManager.ComplexBoltGroups.TryGetValue(boltGroup.Identifier.ID, out complexBoltGroup))
                            {
                                complexBoltGroup = new ComplexBoltGroup(boltGroup, holeCollection.Countersunk);

                                boltHoleManager.ComplexBoltGroups.Add(boltGroup.Identifier.ID, complexBoltGroup);
                            }

                            complexBoltGroup.HoleCollectionList.Add(holeCollection);
                        }
                    }
                }
            }
        }

        internal Dictionary<int, HoleCollection> HoleCollections { get; set; }

        internal bool ContainsComplex { get; set; }
    
        /// <summary>
        /// Checks every ordered pair of different groups, so a hole in either group of a pair can
        /// be marked. Holes are never compared within their own group. Marks are only set here and
        /// never cleared.
        /// </summary>
        internal void EliminateHoles()
        {
            HoleCollection[] holeCollections = this.HoleCollections.Values.ToArray();
            for (int i = 0; i < holeCollections.Length; i++)
            {
                for (int j = 0; j < holeCollections.Length; j++)
                {
                    if(i != j)
                    {
                        HoleCollection holeCollection1 = holeCollections[i];
                        HoleCollection holeCollection2 = holeCollections[j];

                        foreach (var bolthole1 in holeCollection1)
                        {
                            foreach (var bolthole2 in holeCollection2)
                            {
                                if (bolthole1.Contains(bolthole2, holeCollection1.Radius, holeCollection2.Radius))
                                        bolthole2.Eliminated = true;
                            }
                        }
                    }
                }

            } 
        }
    }


    /// <summary>
    /// Plugin dialog for choosing a .bswx input file.
    /// </summary>
    public class ImportPluginForm : Tekla.Structures.Dialog.PluginFormBase
    {
        private System.ComponentModel.IContainer components = null;
        private Tekla.Structures.Dialog.UIControls.OkCancel mControlButtons;

        private Tekla.Structures.Dialog.UIControls.SaveLoad mTemplateButtons;
        /// <summary>
        /// The checkbox and the textbox are both bound to the input_file_path attribute; the
        /// checkbox holds it as a Boolean filter and the textbox holds the path string.
        /// </summary>
        private CheckBox mInputFileCheckBox;
        private TextBox mInputFileTextBox;
        private Button mBrowseButton;

        public ImportPluginForm()
        {
            InitializeComponent();

            mInputFileCheckBox.Text = BIMReviewStrings.InputFilePathCaption;
        }

        /// <summary>
        /// Opens topic ID "2" of BIMReviewPluginHelp.chm, taken from the folder of the running
        /// assembly.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            string HelpFile = null;
            HelpFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            HelpFile = System.IO.Path.Combine(HelpFile, "BIMReviewPluginHelp.chm");
            Help.ShowHelp(this, HelpFile, HelpNavigator.TopicId, "2");
            hevent.Handled = true;
        }

        /// <summary>
        /// Apply runs before Modify, so Modify works with the values just taken from the dialog;
        /// the form closes after both.
        /// </summary>
        private void ControlButtons_OkClicked(object sender, System.EventArgs e)
        {
            this.Apply();
            this.Modify();
            this.Close();
        }

        private void ControlButtons_CancelClicked(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Filter = "BIM-Review file (*.bswx)|*.bswx";
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The path goes in through the base form's attribute setter, not straight into
                    // the textbox's Text.
                    this.SetAttributeValue(mInputFileTextBox, fileDialog.FileName);
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPluginForm));
            this.mControlButtons = new Tekla.Structures.Dialog.UIControls.OkCancel();
            this.mTemplateButtons = new Tekla.Structures.Dialog.UIControls.SaveLoad();
            this.mInputFileCheckBox = new System.Windows.Forms.CheckBox();
            this.mInputFileTextBox = new System.Windows.Forms.TextBox();
            this.mBrowseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.mControlButtons, null);
            this.structuresExtender.SetAttributeTypeName(this.mControlButtons, null);
            this.structuresExtender.SetBindPropertyName(this.mControlButtons, null);
            // 
            // mControlButtons
            // 
            this.mControlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mControlButtons.Location = new System.Drawing.Point(0, 84);
            this.mControlButtons.Name = "mControlButtons";
            this.mControlButtons.Size = new System.Drawing.Size(484, 30);
            this.mControlButtons.TabIndex = 0;
            this.mControlButtons.OkClicked += new System.EventHandler(this.ControlButtons_OkClicked);
            this.mControlButtons.CancelClicked += new System.EventHandler(this.ControlButtons_CancelClicked);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.mTemplateButtons, null);
            this.structuresExtender.SetAttributeTypeName(this.mTemplateButtons, null);
            this.structuresExtender.SetBindPropertyName(this.mTemplateButtons, null);
            this.mTemplateButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mTemplateButtons.SaveAsText = "";
            this.mTemplateButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.mTemplateButtons.Location = new System.Drawing.Point(0, 0);
            this.mTemplateButtons.Name = "mTemplateButtons";
            this.mTemplateButtons.Size = new System.Drawing.Size(484, 43);
            this.mTemplateButtons.TabIndex = 1;

            // mInputFileCheckBox
            this.structuresExtender.SetAttributeName(this.mInputFileCheckBox, "input_file_path");
            this.structuresExtender.SetAttributeTypeName(this.mInputFileCheckBox, "Boolean");
            this.structuresExtender.SetBindPropertyName(this.mInputFileCheckBox, "Checked");
            this.mInputFileCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mInputFileCheckBox.Checked = true;
            this.mInputFileCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.structuresExtender.SetIsFilter(this.mInputFileCheckBox, true);
            this.mInputFileCheckBox.Location = new System.Drawing.Point(12, 49);
            this.mInputFileCheckBox.Name = "mInputFileCheckBox";
            this.mInputFileCheckBox.Size = new System.Drawing.Size(190, 20);
            this.mInputFileCheckBox.TabIndex = 2;
            this.mInputFileCheckBox.Text = "Input file path";
            this.mInputFileCheckBox.UseVisualStyleBackColor = true;
            // 
            // mInputFileTextBox
            // 
            this.mInputFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.structuresExtender.SetAttributeName(this.mInputFileTextBox, "input_file_path");
            this.structuresExtender.SetAttributeTypeName(this.mInputFileTextBox, "String");
            this.structuresExtender.SetBindPropertyName(this.mInputFileTextBox, "Text");
            this.mInputFileTextBox.Location = new System.Drawing.Point(208, 49);
            this.mInputFileTextBox.Name = "mInputFileTextBox";
            this.mInputFileTextBox.Size = new System.Drawing.Size(232, 20);
            this.mInputFileTextBox.TabIndex = 3;

            // 
            // mBrowseButton
            // 
            this.structuresExtender.SetAttributeName(this.mBrowseButton, null);
            this.structuresExtender.SetAttributeTypeName(this.mBrowseButton, null);
            this.mBrowseButton.AutoEllipsis = true;
            this.structuresExtender.SetBindPropertyName(this.mBrowseButton, null);
            this.mBrowseButton.Location = new System.Drawing.Point(446, 49);
            this.mBrowseButton.Name = "mBrowseButton";
            this.mBrowseButton.Size = new System.Drawing.Size(26, 20);
            this.mBrowseButton.TabIndex = 4;
            this.mBrowseButton.Text = "...";
            this.mBrowseButton.UseVisualStyleBackColor = true;
            this.mBrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this, null);
            this.structuresExtender.SetAttributeTypeName(this, null);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.structuresExtender.SetBindPropertyName(this, null);
            this.ClientSize = new System.Drawing.Size(484, 114);
            this.Controls.Add(this.mBrowseButton);
            this.Controls.Add(this.mInputFileTextBox);
            this.Controls.Add(this.mInputFileCheckBox);
            this.Controls.Add(this.mTemplateButtons);
            this.Controls.Add(this.mControlButtons);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ImportPluginForm";
            this.Text = "BIMReviewImportPlugin";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Performs a case-insensitive comparison for equality
    /// </summary>
    /// <remarks>
    /// http://stackoverflow.com/questions/1451289/a-case-insensitive-containskey-method-for-the-net-dictionary
    /// </remarks>
    internal sealed class MarkEqualityComparer : IEqualityComparer<string>
    {
        /// <summary>
        /// Compares two strings by their lower-cased forms; a null matches only another null.
        /// </summary>
        public bool Equals(string left, string right)
        {
            if (left != null && right != null)
            {
                return left.ToLower() == right.ToLower() ? true : false;
            }
            else
            {
                return (left == null && right == null) ? true : false;
            }
        }

        /// <summary>
        /// Hashes the lower-cased string so that keys Equals treats as equal get equal hashes;
        /// value must be non-null.
        /// </summary>
        public int GetHashCode(string value)
        {
            return value.ToLower().GetHashCode();
        }
    }

    /// <summary>
    /// Extension methods on the host's geometry types.
    /// </summary>
    internal static class TeklaExtensions
    {
        /// <summary>
        /// The unit Z axis of a coordinate system: the normalised product of its X and Y axes.
        /// </summary>
        internal static Vector AxisZ(this CoordinateSystem coordinateSystem)
        {
            // The result has unit length, so in HoleCollection the dot product of a point offset
            // with this axis is a true distance along Z.
            return coordinateSystem.AxisX.Cross(coordinateSystem.AxisY).GetNormal();
        }

        /// <summary>
        /// The position vector of a point.
        /// </summary>
        internal static Vector ToVector(this Point point)
        {
            // Turns a point difference into a vector so it can take part in Vector.Dot.
            return new Vector(point.X, point.Y, point.Z);
        }
    }
}
