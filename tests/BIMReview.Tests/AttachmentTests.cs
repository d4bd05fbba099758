/*
 * Tests how the BIMReview export attaches files and schedules: drawing and CAM files packed into
 * the zip, drawing plot file names built from patterns, and Gantt charts built from task scenarios
 * and a working-days calendar. Model adds tasks to the sample document and can write
 * nonworkingdays.nwd. Export runs the plug-in with Gantt charts on and returns the written file.
 * Charts and Tasks read the charts and their task tables back out of Document.xml. Private members
 * of BIMReviewExport are reached through reflection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using Xunit;

namespace BIMReview.Tests
{
  public class AttachmentTests
  {
    /// <summary>A working week: Monday 07:00-12:00 and 13:00-17:00, Saturday off, and a holiday.</summary>
    private const string Week = "20240101T070000 20240101T120000 True True; 20240101T130000 20240101T170000 True True;"
      + " 20240106T000000 20240106T235900 False True; 20241225T000000 20241225T235900 False False";

    [Fact]
    public void ExportWritesDrawingsCamFilesAndGanttCharts()
    {
      using (TestModel model = Model())
      {
        // Each drawing file holds its own name as content; W-X9.pdf is absent from the expected
        // zip entries below, so a drawing matching no part or assembly is not packed.
        string drawings = Directory.CreateDirectory(Path.Combine(model.Folder, "drawings")).FullName;
        foreach (string name in new[] { "W-C1.pdf", "W-B1.dwg", "AA1.pdf", "W-X9.pdf" })
        {
          File.WriteAllText(Path.Combine(drawings, name), name);
        }
        string file = Export(model, options =>
        {
          options.export_drawings = 1;
          options.drawing_file_folder = drawings;
          options.export_cam_files = 1;
        });

        using (ZipArchive zip = new ZipArchive(File.OpenRead(file)))
        {
          // Document.xml is always present, so it is left out; the rest is sorted to make the
          // comparison independent of entry order.
          Assert.Equal(new[] { "Model0/CamFiles/B1.nc1", "Model0/CamFiles/C1.nc1", "Model0/CamFiles/P1.nc1", "Model0/CamFiles/P2.nc1",
            "Model0/Drawings/AA1.pdf", "Model0/Drawings/W-B1.dwg", "Model0/Drawings/W-C1.pdf" },
            zip.Entries.Select(e => e.FullName).Where(n => n != "Document.xml").OrderBy(n => n));
          Assert.StartsWith("ST", new StreamReader(zip.GetEntry("Model0/CamFiles/C1.nc1").Open()).ReadLine());
        }
        StruWalkerModel result = StruWalkerDocument.DeserializeFromFile(file, StruWalkerDocument.FileFormat.Zip).Models.Single();
        // Each marked entity becomes "mark drawing cam task". C1 appears twice. P1 and P2 have no
        // drawing, which gives the double space. P1 falls under Frame, while P2 falls under the
        // nested task Base.
        Assert.Equal("C1 W-C1.pdf C1.nc1 Frame|C1 W-C1.pdf C1.nc1 Frame|B1 W-B1.dwg B1.nc1 Frame|P1  P1.nc1 Frame|P2  P2.nc1 Base",
          string.Join("|", result.Entities.Where(e => Text(e, "Mark") != null).Select(e =>
            $"{Text(e, "Mark")} {Text(e, "Drawing")} {Text(e, "CamFile")} {Text(e, "EUAErection - Planned")}")));
        // A2 has no drawing, so Text returns null and the interpolation leaves a trailing space.
        Assert.Equal("A1 AA1.pdf|A2 ", string.Join("|", result.Assemblies.Select(a => $"{Text(a, "Mark")} {Text(a, "Drawing")}")));

        List<XElement> charts = Charts(file);
        Assert.Equal(new[] { "EUAErection - Planned", "EUADelivery - Planned" }, charts.Select(c => (string)c.Attribute("Key")));
        DataRow[] tasks = Tasks(charts[0]);
        Assert.Equal(new[] { "Frame", "Base" }, tasks.Select(r => (string)r["TaskName"]));
        // Base is nested in Frame, so its ParentTaskID equals Frame's TaskID.
        Assert.Equal(tasks[0]["TaskID"], tasks[1]["ParentTaskID"]);
        List<Entity> entities = result.Entities.ToList();
        // A Task element's Entities attribute lists 1-based indexes into result.Entities,
        // separated by spaces; this maps them back to entities.
        IEnumerable<Entity> TaskEntities(DataRow task) => ((string)charts[0].Elements("Task").Single(t => (string)t.Attribute("Id") == (string)task["TaskID"])
          .Attribute("Entities")).Split(' ').Select(id => entities[int.Parse(id) - 1]);
        Assert.Equal(result.Assemblies.First().Entities, TaskEntities(tasks[0]));
        Assert.Equal(new[] { "P2" }, TaskEntities(tasks[1]).Select(e => Text(e, "Mark")));
        Assert.Equal(new[] { "Beam" }, Tasks(charts[1]).Select(r => (string)r["TaskName"]));
      }
    }

    /// <summary>GetDrawingPlotFileName on a drawing named [A.A1], titled Frame, user field 1 U1, user properties COMMENT Roof and USER:NOTE Own.</summary>
    [Theory]
    [InlineData("%NAME.-%", 0, "A-A1")]
    [InlineData("%DRAWING_NAME.%", 0, "AA1")]
    [InlineData("%NAME%", 0, "A_A1")]
    [InlineData("%NAME.-%-%REV%", 2, "A-A1-2")]
    [InlineData("%NAME.-%-%REV%", 0, "A-A1-")]
    [InlineData("%NAME.-%%REV?_R%", 2, "A-A1_R")]
    [InlineData("%NAME.-%%REV?_R%", 0, "A-A1")]
    [InlineData("%TITLE%_%UDA:DRAWING_USERFIELD_1%", 0, "Frame_U1")]
    [InlineData("%NAME.-%_%COMMENT%_%PROJECT:COMMENT%", 0, "A-A1_Roof_Roof")]
    [InlineData("%NAME.-%%REV_MARK%%DRAWING.REVISION.MARK%", 0, "A-A1")]
    [InlineData("%NAME.-%_%PHASE%", 0, "A-A1_PHASE")]
    [InlineData("%NAME.-%_%USER:NOTE%", 0, "A-A1_Own")]
    public void PlotFileNameResolvesThePattern(string pattern, int revision, string expected)
    {
      var export = new BIMReviewExport();
      // The private template name list is read from the instance and passed as the method's second
      // argument.
      var names = (ArrayList)typeof(BIMReviewExport).GetField("DrawingTemplateNames", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(export);
      // For "[A.A1]", the rows above show %NAME.-% giving A-A1, %DRAWING_NAME.% giving AA1 and
      // %NAME% giving A_A1. %REV?_R% adds _R only for a nonzero revision, and the unknown PHASE
      // stays as literal text.
      var values = new Hashtable
      {
        { "DRAWING.NAME_BASE", "[A.A1]" }, { "DRAWING.REVISION.NUMBER", revision }, { "DRAWING.TITLE", "Frame" },
        { "DRAWING.USERDEFINED.DRAWING_USERFIELD_1", "U1" }, { "COMMENT", "Roof" }, { "USER:NOTE", "Own" }
      };
      MethodInfo method = typeof(BIMReviewExport).GetMethod("GetDrawingPlotFileName", BindingFlags.NonPublic | BindingFlags.Instance);
      Assert.Equal(expected, method.Invoke(export, new object[] { pattern, names, values }));
    }

    /// <summary>
    /// Only weekday schedules of nonworkingdays.nwd reach the charts, a weekday's periods gathered in
    /// one list; without the file no chart is written. The file is closed after the read.
    /// </summary>
    [Theory]
    [InlineData(null, "")]
    [InlineData(Week, "Monday true 07:00 12:00 13:00 17:00|Saturday false 00:00 23:59")]
    public void CalendarGivesTheWeekdaySchedules(string events, string expected)
    {
      using (TestModel model = Model(calendar: events))
      {
        // Only the first chart's Calendar is read. Characters 11 to 15 of each timestamp are its
        // hh:mm. With no calendar there are no charts, which gives "".
        Assert.Equal(expected, string.Join("|", Charts(Export(model)).Take(1).SelectMany(c => c.Element("Calendar").Elements()).Select(d =>
          $"{d.Attribute("Name").Value} {d.Attribute("Working").Value} {string.Join(" ", d.Attribute("Times").Value.Split(' ').Select(t => t.Substring(11, 5)))}")));
        if (events != null)
        {
          typeof(BIMReviewExport).GetMethod("ReadNonWorkingDaysFile", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(new BIMReviewExport(), new object[] { new Tekla.Structures.Model.Model() });
          // Opening with FileShare.None throws while any handle to the file is still open, so this
          // proves ReadNonWorkingDaysFile closed it.
          File.Open(Path.Combine(model.Folder, "nonworkingdays.nwd"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
      }
    }

    /// <summary>
    /// A task lasts its PLAN_WORK hours in working days (here 9 hours a day), else its planned span
    /// (Frame 9 days, Base 3 days); top-level and nested tasks alike.
    /// </summary>
    [Theory]
    [InlineData(null, null, "9 3")]
    [InlineData("36", "18", "4 2")]
    public void TaskDurationIsPlanWorkInWorkingDaysOrThePlannedSpan(string framePlanWork, string basePlanWork, string expected)
    {
      using (TestModel model = Model(framePlanWork, basePlanWork))
      {
        // The Week calendar gives Monday 5 + 4 = 9 working hours. PLAN_WORK 36 h / 9 = 4 days and
        // 18 h / 9 = 2 days. Without it, Frame spans 2024-01-01 to 01-10 = 9 days and Base spans
        // 01-02 to 01-05 = 3 days.
        Assert.Equal(expected, string.Join(" ", Tasks(Charts(Export(model))[0]).Select(r => ((System.TimeSpan)r["TaskDuration"]).TotalDays)));
      }
    }

    /// <summary>
    /// The sample with the assembly plot pattern %DRAWING_NAME.% (parts keep %NAME.-%), scenario
    /// Erection (task Frame over assembly A1 and nested task Base over part P2), scenario Delivery
    /// (task Beam over part B1) and, unless null, a calendar of those events ("start end working weekly").
    /// </summary>
    private static TestModel Model(string framePlanWork = null, string basePlanWork = null, string calendar = Week)
    {
      // Null hours give an empty string, so the Task gets no PLAN_WORK element at all.
      string PlanWork(string hours) => hours == null ? "" : $"<User name='PLAN_WORK' type='double' value='{hours}'/>";
      var model = new TestModel(doc =>
      {
        // Only the assembly plot pattern is changed; the part pattern keeps the sample's value.
        doc.Root.Element("Options").Elements().Single(o => (string)o.Attribute("name") == "XS_DRAWING_PLOT_FILE_NAME_A").SetAttributeValue("value", "%DRAWING_NAME.%");
        // The scenario attribute links a Task to a TaskScenario id. Frame's children include 43,
        // which is what nests Base under it.
        doc.Root.Element("Objects").Add(XElement.Parse(
          "<Tasks><TaskScenario id='40' name='Erection'/><TaskScenario id='41' name='Delivery'/>"
          + $"<Task id='42' scenario='40' Name='Frame' PlannedStartDate='2024-01-01' PlannedEndDate='2024-01-10' children='10 43'>{PlanWork(framePlanWork)}</Task>"
          + $"<Task id='43' scenario='40' Name='Base' PlannedStartDate='2024-01-02' PlannedEndDate='2024-01-05' children='5'>{PlanWork(basePlanWork)}</Task>"
          + "<Task id='44' scenario='41' Name='Beam' PlannedStartDate='2024-01-08' PlannedEndDate='2024-01-09' children='3'/></Tasks>").Elements());
      });
      if (calendar != null)
      {
        // Each ';'-separated event "start end working weekly" becomes one VEVENT of a minimal
        // iCalendar. The 2024-12-25 holiday has ISDAYOFWEEKSCHEDULE False and is absent from the
        // expected charts.
        File.WriteAllText(Path.Combine(model.Folder, "nonworkingdays.nwd"), "BEGIN:VCALENDAR\n" + string.Concat(calendar.Split(';')
          .Select(e => e.Trim().Split(' ')).Select(e => $"BEGIN:VEVENT\nDTSTART:{e[0]}\nDTEND:{e[1]}\nSUMMARY:Day\nISWORKINGDAY={e[2]}\nISDAYOFWEEKSCHEDULE={e[3]}\nEND:VEVENT\n"))
          + "END:VCALENDAR\n");
      }
      return model;
    }

    /// <summary>Runs the plug-in with Gantt charts (and whatever set adds).</summary>
    private static string Export(TestModel model, System.Action<ExportStructuresData> set = null) =>
      model.Export(options =>
      {
        // Gantt charts are set first, so set can still override them.
        options.export_gantt_charts = 1;
        set?.Invoke(options);
      });

    private static List<XElement> Charts(string file)
    {
      using (ZipArchive zip = new ZipArchive(File.OpenRead(file)))
      {
        // ToList runs the query before the zip is disposed; a lazy query would read a closed
        // stream.
        return XDocument.Load(zip.GetEntry("Document.xml").Open()).Descendants("GanttChart").ToList();
      }
    }

    private static DataRow[] Tasks(XElement chart)
    {
      var data = new DataSet();
      // The Data element wraps one serialized DataSet with an inline schema. ReadSchema keeps
      // column types, so TaskDuration comes back as a TimeSpan.
      data.ReadXml(chart.Element("Data").Elements().Single().CreateReader(), XmlReadMode.ReadSchema);
      return data.Tables["Tasks"].Select();
    }

    /// <summary>
    /// A missing attribute yields null, which interpolates as an empty field.
    /// </summary>
    private static string Text(ModelElement element, string key) => element.GetAttribute(key, out string value) ? value : null;
  }
}
