using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BIMReview.Tests
{
  /// <summary>
  /// A copy of the sample model in a temporary folder, opened as the host's model through
  /// TEKLA_MODEL_PATH; removed again on Dispose.
  /// </summary>
  internal sealed class TestModel : IDisposable
  {
    internal TestModel(Action<XDocument> change = null)
    {
      Folder = Path.Combine(Path.GetTempPath(), "bimreview-test-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Folder);
      foreach (string file in Directory.GetFiles(SampleFolder))
      {
        File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
      }
      if (change != null)
      {
        XDocument document = XDocument.Load(ModelXml);
        change(document);
        document.Save(ModelXml);
      }
      Environment.SetEnvironmentVariable("TEKLA_MODEL_PATH", Folder);
      // Mono's file dialog falls back to the desktop folder once its last folder is gone, and
      // cannot save into one that does not exist.
      Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
      mWorkingFolder = Environment.CurrentDirectory;
      BIMReviewExport.BIMReviewFileVersion = null;
    }

    /// <summary>The working folder before the test; the host's plug-in runs move it into the model.</summary>
    private readonly string mWorkingFolder;

    internal string Folder { get; }

    internal string ModelXml => Path.Combine(Folder, "model.xml");

    /// <summary>The sample model, copied next to the tests by the build.</summary>
    internal static string SampleFolder =>
      Path.Combine(Path.GetDirectoryName(new Uri(typeof(TestModel).Assembly.CodeBase).LocalPath), "SampleModel");

    /// <summary>The element of the object with that id in the saved model.xml.</summary>
    internal XElement Object(int id) =>
      XDocument.Load(ModelXml).Root.Element("Objects").Elements().First(e => (string)e.Attribute("id") == id.ToString());

    /// <summary>A user property of an object as saved in model.xml, or null.</summary>
    internal string UserProperty(int id, string name) =>
      (string)Object(id).Elements("User").FirstOrDefault(e => (string)e.Attribute("name") == name)?.Attribute("value");

    public void Dispose()
    {
      Environment.SetEnvironmentVariable("TEKLA_MODEL_PATH", null);
      Environment.CurrentDirectory = mWorkingFolder;
      Directory.Delete(Folder, true);
    }

    /// <summary>
    /// Runs the export plug-in as the host does, into out.bswx of the model folder, with its
    /// message boxes closed, and gives the file.
    /// </summary>
    internal string Export(Action<ExportStructuresData> set = null)
    {
      string file = Path.Combine(Folder, "out.bswx");
      ExportStructuresData options = Options(file);
      set?.Invoke(options);
      using (new ModalAnswer())
      {
        new BIMReviewExportPlugin(options).Run(new List<Tekla.Structures.Plugins.PluginBase.InputDefinition>());
      }
      return file;
    }

    /// <summary>
    /// Export options as the dialog gives them: whole model, nothing attached, no plate renaming.
    /// </summary>
    internal static ExportStructuresData Options(string outputFile) => new ExportStructuresData
    {
      output_file_path = outputFile,
      drawing_file_folder = string.Empty,
      cam_file_folder = string.Empty,
      plate_prefixes = string.Empty,
      new_prefix = string.Empty
    };
  }

  /// <summary>
  /// Bolt.sets under the common application data folder, holding the given sets (name, then
  /// "bolt,washer,nut") or none for the test; on Dispose the file that was there before is put
  /// back, and the folder the test made is removed.
  /// </summary>
  internal sealed class SavedBoltSets : IDisposable
  {
    internal static readonly string SetsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
      "BrivoRix Ltd", "BIMReview", "Tekla", "Bolt.sets");

    private static readonly string mRoot = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(SetsFile)));

    private readonly bool mRootExisted = Directory.Exists(mRoot);

    private readonly string mBackup = File.Exists(SetsFile) ? File.ReadAllText(SetsFile) : null;

    internal SavedBoltSets(params string[] sets)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(SetsFile));
      File.Delete(SetsFile);
      if (sets.Length > 0)
      {
        new XElement("BoltSets", Enumerable.Range(0, sets.Length / 2).Select(i =>
          new XElement("BoltSet", new XAttribute("Name", sets[2 * i]), new XAttribute("Type", sets[2 * i + 1])))).Save(SetsFile);
      }
    }

    public void Dispose()
    {
      File.Delete(SetsFile);
      if (mBackup != null)
      {
        File.WriteAllText(SetsFile, mBackup);
      }
      else if (!mRootExisted)
      {
        Directory.Delete(mRoot, true);
      }
    }
  }

  /// <summary>
  /// Answers the modal windows the code opens while it runs on this thread: each open modal form
  /// is handed to the answer (which may fill it in), then closed; the texts of message boxes are
  /// kept.
  /// </summary>
  internal sealed class ModalAnswer : IDisposable
  {
    private readonly Timer mTimer = new Timer { Interval = 200 };

    internal ModalAnswer(Func<Form, bool> answer = null)
    {
      mTimer.Tick += (sender, e) =>
      {
        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
        {
          FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
          if (text != null)
          {
            Messages.Add((string)text.GetValue(form));
          }
          if (answer == null || !answer(form))
          {
            form.Close();
          }
        }
      };
      mTimer.Start();
    }

    internal List<string> Messages { get; } = new List<string>();

    /// <summary>
    /// Fills in a file dialog, when the form is one: the file name and the file type (1-based, as
    /// FilterIndex), then presses its Save or Open button.
    /// </summary>
    internal static bool ChooseFile(Form form, string path, int filterIndex = 1)
    {
      List<Control> controls = form.Controls.Cast<Control>().ToList();
      Button button = controls.OfType<Button>().FirstOrDefault(b => b.Text == "Save" || b.Text == "Open");
      if (button == null)
      {
        return false;
      }
      List<ComboBox> boxes = controls.Where(c => c.GetType() == typeof(ComboBox)).Cast<ComboBox>().ToList();
      boxes[0].SelectedIndex = filterIndex - 1;
      boxes[1].Text = path;
      button.PerformClick();
      return true;
    }

    public void Dispose()
    {
      mTimer.Dispose();
    }
  }
}
