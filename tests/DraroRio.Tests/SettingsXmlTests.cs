using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SettingsHandler;
using SettingsHandler.CommonClasses;
using SettingsHandler.WindowsLayout;
using Xunit;

namespace DraroRio.Tests
{
    using MDIChildLayout = SettingsHandler.WindowsLayout.MDIChildLayout;

    // Settings live under CommonApplicationData\<company>\Settings; each test uses its own company.
    public class SettingsXmlTests : IDisposable
    {
        private readonly string Company = "DraroRioTests" + Guid.NewGuid().ToString("N");

        private string SettingsFile(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Company, "Settings", name);
        }

        public void Dispose()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Company);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void SavedSettings_ReadBackTypedInANewStore()
        {
            var store = new SettingsXML("Unit", Company, 2);
            int changed = 0;
            store.LocalSettingsChanged += () => changed++;

            Assert.True(store.SetValue("U1", "Gain", 1.5));
            Assert.True(store.SetValue("U1", "Gain", 2.5));
            Assert.True(store.SetValue("U1\r\n", "Name", "O'Brien"));
            Assert.True(store.SetValue("U1", "On", true));
            Assert.True(store.SetValue("U2", "Gain", 7));
            Assert.True(store.Save());
            Assert.Equal(1, changed);
            Assert.True(File.Exists(SettingsFile("Unit2.XML")));

            var reloaded = new SettingsXML("Unit", Company, 2);
            Assert.Equal(2.5, reloaded.GetDouble("U1", "Gain"));
            Assert.Equal("O'Brien", reloaded.GetString("U1", "Name"));
            Assert.True(reloaded.GetBool("U1\n", "On"));
            Assert.Equal(7, reloaded.GetInt("U2", "Gain"));
        }

        [Fact]
        public void MissingOrUnparsableValues_GiveTheDefault()
        {
            var store = new SettingsXML("Unit", Company, 0);
            store.SetValue("U1", "Name", "abc");

            Assert.Equal(-1, store.GetInt("U1", "Name", -1));
            Assert.True(store.GetBool("U1", "Name", true));
            Assert.Equal(4f, store.GetFloat("U1", "Missing", 4f));
            Assert.Equal("dflt", store.GetString("U9", "Name", "dflt"));
        }

        [Fact]
        public void UnreadableFile_IsReplacedByAnEmptyStore()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile("Unit.XML")));
            File.WriteAllText(SettingsFile("Unit.XML"), "not xml");

            var store = new SettingsXML("Unit", Company, 0);
            Assert.Equal("dflt", store.GetString("U1", "Name", "dflt"));
            Assert.True(store.SetValue("U1", "Name", "x"));
            Assert.True(store.Save());
            Assert.Equal("x", new SettingsXML("Unit", Company, 0).GetString("U1", "Name"));
        }

        [Fact]
        public void WindowsLayout_IsRestoredInProportionAtAnotherMainWindowSize()
        {
            var first = new MDIChildLayout(Company, 1, () => new Size(800, 600));
            var a = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(200, 150), Size = new Size(400, 300) };
            first.AddToTable(a, "A");
            first.InitialiseLayout();
            first.TileType = TileTypes.Custom;
            first.Close();
            Assert.True(first.Save());

            var second = new MDIChildLayout(Company, 1, () => new Size(1000, 800));
            var b = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(300, 300) };
            second.AddToTable(b, "A");
            second.InitialiseLayout();
            Assert.Equal(TileTypes.Custom, second.TileType);
            Assert.Equal(new Rectangle(250, 200, 500, 400), b.Bounds);

            // A custom layout that misses an open form falls back to tiling vertically.
            var third = new MDIChildLayout(Company, 1, () => new Size(1000, 800));
            third.AddToTable(new Form(), "A");
            third.AddToTable(new Form(), "B");
            third.InitialiseLayout();
            Assert.Equal(TileTypes.Vertically, third.TileType);
        }
    }
}
