/*
 * Checks what the login form does at startup and what the program does when launched outside its
 * install folder. The OEM name is fetched from the vendor service by the agent prefix of the
 * executable name, the setup count is sent once, the program copies itself with its DLLs and a
 * desktop shortcut, the update check runs and errors are logged. A Vendor instance answers the
 * program's HTTP requests for the length of its using block and records them in Log. Without one
 * the requests fail, and the form logs the failure and uses its defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlleTo.dal;
using Xunit;

namespace AlleTo.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// The agent is the part of the running executable's file name before the first underscore;
        /// for abc_Mstsc.exe that is abc.
        /// </summary>
        static string Auth => Path.GetFileNameWithoutExtension(Application.ExecutablePath).Split('_')[0];

        static string Title(LoginForm form) => TestEnv.Get<Label>(form, "lb_softName").Text;

        [Fact]
        public void TheOemNameComesFromTheVendorAndIsKept()
        {
            TestEnv.Reset(softName: null);
            // The vendor answers with agent=name pairs, and only a pair for this program's agent
            // sets the OEM title and subtitle.
            using (new Vendor(Auth + "=蓝天"))
            using (var form = new LoginForm())
            {
                Assert.Equal("蓝天远程桌面助手", Title(form));
                Assert.Equal("蓝天与星河(vendor.example)联合研发", TestEnv.Get<Label>(form, "lb_subtitle").Text);
            }
            // The fetched name is stored under SoftName in the registry path, so later starts keep
            // it.
            Assert.Equal("蓝天", new Com().getRegKey(TestEnv.RegPath, "SoftName"));
        }

        [Fact]
        public void AnUnknownAgentOrAFailedRequestGivesTheDefaultName()
        {
            TestEnv.Reset(softName: null);
            using (new Vendor("other=蓝天"))
            using (var form = new LoginForm())
            {
                Assert.Equal("星河远程桌面助手", Title(form));
                Assert.Equal("", TestEnv.Get<Label>(form, "lb_subtitle").Text);
            }
            // Without a Vendor the request fails, the default title is shown and the failure is
            // written to the error log.
            TestEnv.Reset(softName: null);
            using (var form = new LoginForm())
            {
                Assert.Equal("星河远程桌面助手", Title(form));
            }
            Assert.Contains("OEM信息=>", File.ReadAllText(TestEnv.ErrorLog));
        }

        [Fact]
        public void OnlyTheFirstStartSendsTheSetupCount()
        {
            // Without network the first start logs the failed count and still opens.
            TestEnv.Reset(isSetup: false);
            new LoginForm().Dispose();
            Assert.Contains("安装统计=>", File.ReadAllText(TestEnv.ErrorLog));
            // With isSetup reset, the first form sends the count and the second sends nothing, so
            // the vendor logs exactly one request.
            TestEnv.Reset(isSetup: false);
            using (var vendor = new Vendor("x=y"))
            {
                new LoginForm().Dispose();
                new LoginForm().Dispose();
                Assert.Equal(new[] { "SetupCount type=AlleTo agent=" + Auth + " count=1" }, vendor.Log);
            }
        }

        [Fact]
        public void StartedOutsideTheInstallFolderItInstallsItselfWithItsDllsAndShortcut()
        {
            // Everything runs in a fresh temporary folder, and the copy is named abc_Mstsc.exe so
            // its agent is abc.
            string dir = Path.Combine(Path.GetTempPath(), "alleto-" + Guid.NewGuid().ToString("N")) + "/";
            string home = dir + "home/", install = dir + "install/", link = home + "Desktop/蓝天远程桌面助手.lnk";
            Directory.CreateDirectory(home + "Desktop");
            File.Copy(Path.Combine(TestEnv.Bin, "AlleTo_Mstsc.exe"), dir + "abc_Mstsc.exe");
            using (var vendor = new Vendor("abc=蓝天"))
            {
                // The copy runs under mono with ALLETO_RUNPATH as the install folder, HOME holding
                // the desktop for the shortcut and the vendor as HTTP proxy.
                var start = new ProcessStartInfo("mono", dir + "abc_Mstsc.exe") { UseShellExecute = false };
                start.EnvironmentVariables["ALLETO_RUNPATH"] = install;
                start.EnvironmentVariables["HOME"] = home;
                start.EnvironmentVariables["http_proxy"] = vendor.Url;
                try
                {
                    Process.Start(start).WaitForExit();
                    // The shortcut may appear after the launched process exits, so the test polls
                    // until the file exists and is over 100 bytes.
                    TestEnv.WaitFor(() => File.Exists(link) && new FileInfo(link).Length > 100);
                    foreach (var dll in new[] { "Renci.SshNet.dll", "AxMSTSCLib.dll", "WindowsShortcut.dll" })
                    {
                        Assert.True(File.Exists(install + dll), dll);
                    }
                    // The shortcut must name the executable copied into the install folder, found
                    // as text in the file bytes.
                    Assert.Contains(install + "abc_Mstsc.exe", Encoding.Default.GetString(File.ReadAllBytes(link)));
                    Assert.Equal(new[] { "SetupCount type=AlleTo agent=abc count=1" }, vendor.Log);
                }
                finally
                {
                    // Ends any copy still running from the install folder, even when an assertion
                    // failed.
                    Process.Start("pkill", "-f " + install).WaitForExit();
                }
            }
        }

        [Fact]
        public void AnotherVersionOnTheServerEnablesTheUpdateButton()
        {
            foreach (var version in new[] { "1.0.0.0", "9.9.9.9" })
            {
                TestEnv.Reset();
                using (new Vendor("x=y", version))
                using (var ui = new Ui())
                {
                    var form = ui.Run(() => { var f = new LoginForm(); f.Show(); return f; });
                    var button = TestEnv.Get<Button>(form, "btn_update");
                    if (version == "1.0.0.0")
                    {
                        // A button that must stay disabled can't be awaited, so the check gets
                        // three seconds before the assertion.
                        Thread.Sleep(3000);
                        Assert.False(ui.Run(() => button.Enabled));
                    }
                    else
                    {
                        TestEnv.WaitFor(() => ui.Run(() => button.Enabled));
                        Assert.Equal("更新版本", ui.Run(() => button.Text));
                    }
                    ui.Run(() => form.Close());
                }
            }
        }

        [Fact]
        public void RecordErrorAppendsDatedLinesBesideTheProgram()
        {
            TestEnv.Reset();
            new ErrorMsg().RecordError("a=>1");
            new ErrorMsg().RecordError("b=>2");
            // Each call appends one line: a yyyy-MM-dd HH:mm:ss stamp, a space, then the message,
            // so the second call is the second line.
            var lines = File.ReadAllLines(TestEnv.ErrorLog);
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d b=>2$", lines[1]);
        }
    }
}
