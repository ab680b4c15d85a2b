using System;
using System.IO;
using System.Linq;
using WinMaster;
using Xunit;

namespace WinMaster.Tests.WinMasterApp
{
    /// <summary>
    /// DatabaseManager opens the *.wmb beside the running program (Application.ExecutablePath),
    /// which in a test run is the test host: the build's WinMaster.wmb is placed there while the
    /// tests of the UI collection run.
    /// </summary>
    public sealed class ShippedDatabase : IDisposable
    {
        private readonly string placed;

        public ShippedDatabase()
        {
            string target = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "WinMaster.wmb");
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WinMaster.wmb");
            if (Path.GetFullPath(target) != Path.GetFullPath(source))
            {
                File.Copy(source, target, true);
                placed = target;
            }
        }

        public void Dispose()
        {
            if (placed != null)
                File.Delete(placed);
        }
    }

    [CollectionDefinition("UI")]
    public class UICollection : ICollectionFixture<ShippedDatabase>
    {
    }

    /// <summary>
    /// WinMaster's start: DatabaseManager opens the shipped distributor database and the starters
    /// database, which keeps the user's groups between starts. The starters database goes to a
    /// folder of the test's own (XDG_DATA_HOME).
    /// </summary>
    [Collection("UI")]
    public class StartTests : IDisposable
    {
        private readonly string dataHome = Path.Combine(Path.GetTempPath(), "wmtest_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public StartTests()
        {
            Directory.CreateDirectory(dataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            Directory.Delete(dataHome, true);
        }

        [Fact]
        public void ShippedDatabaseGivesProductsAndEveryTextTheProgramLooksUp()
        {
            new DatabaseManager();

            Assert.Equal(3, DatabaseManager.ProductRecords.Length);
            Assert.Equal("&File", DatabaseManager.GetString("menu_file"));
            Assert.Equal("A group named [gg] already exists", DatabaseManager.GetString("mb_group_name_unique"));
            // each text holds the placeholders its code fills in
            foreach (string use in new[] { "dlg_netsearch_mssg1 [nn]", "dlg_netsearch_mssg2 [nn]", "dlg_netsearch_mssg3 [nn]",
                "mb_int_param_outof_range [i1] [i2]", "mb_time_param_outof_range [t1] [t2]", "mb_model_num_unavailable [ss] [aa]",
                "mb_starter_name_unique [nn]", "mb_group_import_mssg [aa]", "mb_net_search_error2 [nn] [aa]" })
            {
                string[] parts = use.Split(' ');
                for (int i = 1; i < parts.Length; i++)
                    Assert.Contains(parts[i], DatabaseManager.GetString(parts[0]));
            }
            Assert.NotNull(DatabaseManager.ApplicationIcon);
        }

        [Fact]
        public void GroupMadeInOneStartIsThereInTheNext()
        {
            DatabaseManager first = new DatabaseManager();
            Assert.NotNull(first.CreateStarterGroupRecord("Pumps"));
            Assert.True(File.Exists(Path.Combine(dataHome, "WinMaster", "Database", "wmStarters.bin")));

            DatabaseManager next = new DatabaseManager();
            Assert.Contains("Pumps", next.StarterGroupNames);
        }
    }
}
