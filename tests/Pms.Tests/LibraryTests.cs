using System;
using System.IO;
using Xunit;

namespace Pms.Tests
{
    public class SettingLibraryTests
    {
        [Fact]
        public void LoadTableCreatesSystemDb()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pms_setting_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "host.exe");
            File.WriteAllText(exe, "");
            var setting = new SettingLibrary.SystemSetting();
            setting.SetSystemPath(exe);
            setting.LoadTable(true);
            Assert.True(File.Exists(Path.Combine(dir, "System.db")));
        }
    }
}
