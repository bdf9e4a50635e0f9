/*
 * Tests the event mapping tool in four parts: the main form builds its tree from the event map in
 * the plugin folder given as a program argument, the generic event list finds events by text,
 * images are scaled, and files are ordered newest first. The first test runs the program's private
 * argument parsing through reflection, which sets Globals.PluginConfigPath before the form is
 * fetched. It then reaches the form's private tree and split container through Private.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Analytics.EventMapAPI;
using VideoOS.Analytics.EventMappingTool;
using VideoOS.Analytics.EventMappingTool.AppControls;
using Xunit;

namespace VideoOS.Tests
{
    public class EventMappingToolTests
    {
        [Fact]
        public void MainForm_ShowsTheEventMapOfThePluginsFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "plugin-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            // Two servers in file order, where server1's cam1 holds two rules, so both node order
            // and nesting can be checked.
            File.WriteAllText(Path.Combine(folder, "EventMapping.xml"),
                "<EventMapping><Server Host='server1'><Device Name='cam1'><Rule Name='plate'/><Rule Name='watch list'/></Device></Server>" +
                "<Server Host='server2'><Device Name='gate'><Rule Name='unknown'/></Device></Server></EventMapping>");
            // The argument is the path of a dll inside the folder, as the program would be started
            // with. The folder becomes the plugin config path, and the file name goes into the
            // title.
            typeof(Program).GetMethod("ParseArguments", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new[] { Path.Combine(folder, "Plugin.dll") } });

            MainForm form = MainForm.GetInstance();
            form.UpdateTitlebar();
            AlertTreeView tree = (AlertTreeView)Private.Get(form, "_treeView");
            // The folder is removed only after the form is built, so the nodes checked below come
            // from the map read while it existed.
            Directory.Delete(folder, true);

            Assert.Equal(folder, Globals.PluginConfigPath);
            Assert.Equal(Globals.AppTitle + " - Plugin.dll", form.Text);
            Assert.Equal(new[] { "server1", "server2" }, tree.Nodes.Cast<ServerNode>().Select(n => n.Server.ServerProperties.Host));
            DeviceNode cam1 = (DeviceNode)tree.Nodes[0].Nodes[0];
            Assert.Equal("cam1", cam1.Device.Name);
            Assert.Equal(new[] { "plate", "watch list" }, cam1.Nodes.Cast<RuleNode>().Select(n => n.Rule.Name));
            Assert.Equal("unknown", ((RuleNode)tree.Nodes[1].Nodes[0].Nodes[0]).Rule.Name);

            RuleNode plate = (RuleNode)cam1.Nodes[0];
            // The form is shown before the selection so the tree has a window. Picking a rule node
            // should leave that rule's Contents as the only control in the split's second panel.
            form.Show();
            tree.SelectedNode = plate;
            SplitContainer split = (SplitContainer)Private.Get(form, "_splitContainer");
            Assert.Same(plate.Contents, Assert.Single(split.Panel2.Controls.Cast<Control>()));
            form.Close();
            // After Close the node still links up to its device, and GetServerNode climbs past it
            // to the first server node.
            Assert.Same(cam1, plate.Parent);
            Assert.Same(tree.Nodes[0], plate.GetServerNode());
        }

        [Fact]
        public void XPGenericEventList_FindsEventsByText()
        {
            IXPGenericEventList events = new XPGenericEventList();
            XPGenericEvent plate = events.AddEvent("Plate read");
            events.AddEvent("Unknown plate");

            Assert.Equal(2, events.GetCount());
            Assert.Same(plate, events.FindByText("Plate read"));
            Assert.Equal("Unknown plate", events.GetItem(1).Text);
            Assert.True(events.TextExists("Unknown plate"));
            // Text lookup is case-sensitive, so the lowercase text is not found.
            Assert.False(events.TextExists("plate read"));
            Assert.Null(events.FindByText("Gate open"));
            // Only indexes 0 and 1 exist for two events.
            Assert.Throws<ArgumentOutOfRangeException>(() => events.GetItem(2));
        }

        [Fact]
        public void ScaleImage_StretchesToTheGivenSize()
        {
            // A 400 by 300 source scaled to 200 by 100 halves the width but cuts the height to a
            // third, so the proportions are not kept, and the result is 24-bit RGB.
            using (Bitmap source = new Bitmap(400, 300))
            using (Image scaled = Globals.ScaleImage(source, 200, 100))
            {
                Assert.Equal(new Size(200, 100), scaled.Size);
                Assert.Equal(PixelFormat.Format24bppRgb, scaled.PixelFormat);
            }
        }

        [Fact]
        public void CompareFileByDate_SortsNewestFirst()
        {
            string[] files = new string[3];
            for (int i = 0; i < files.Length; i++)
            {
                // Each temp file is made 50 ms after the last, so later files are newer and the
                // newest-first order is the reverse of creation.
                files[i] = Path.GetTempFileName();
                Thread.Sleep(50);
            }
            string[] sorted = (string[])files.Clone();
            Array.Sort(sorted, new CompareFileByDate());
            // The files are deleted before the assertion, so a failed check leaves none behind.
            foreach (string file in files)
                File.Delete(file);

            Assert.Equal(files.Reverse(), sorted);
        }
    }
}
