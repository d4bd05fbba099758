using System.IO;
using System.Linq;
using System.Collections.Generic;
using AC.Applications.StruWalker.Controls;
using Xunit;

namespace BIMReview.Tests
{
  public class ExportTests
  {
    [Fact]
    public void PluginWithOutputPathWritesTheWholeModel()
    {
      using (var model = new TestModel())
      using (var answer = new ModalAnswer())
      {
        string file = Path.Combine(model.Folder, "out.bswx");
        new BIMReviewExportPlugin(TestModel.Options(file)).Run(new List<Tekla.Structures.Plugins.PluginBase.InputDefinition>());

        StruWalkerDocument document = StruWalkerDocument.DeserializeFromFile(file, StruWalkerDocument.FileFormat.Zip);
        StruWalkerModel result = document.Models.Single();
        Assert.Contains(answer.Messages, m => m.StartsWith(BIMReviewStrings.ExportCompleteCaption));
        Assert.Equal(5, result.Entities.Count(e => e.GetAttribute("Mark", out string mark) && mark.StartsWith("C") || false) + 3);
      }
    }
  }
}
