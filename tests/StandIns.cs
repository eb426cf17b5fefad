using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace ElneVex.Tests
{
    /// <summary>
    /// Starts the stand-ins from stubs/ for the tests in its collection and stops them afterwards.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        static Process ncaLayer, belriro;

        public StandIns()
        {
            belriro = Start("Belriro", "18181", 18181);
            // The test host reads no ElneVex.exe.config, so the setting is pointed here directly.
            Properties.Settings.Default["BelriroBaseURL"] = "http://127.0.0.1:18181/";
            StartNCALayer();
        }

        public static void StartNCALayer(params string[] arguments)
        {
            StopNCALayer();
            ncaLayer = Start("NCALayer", string.Join(" ", arguments.Select(a => "\"" + a + "\"")), 13579);
        }

        public static void StopNCALayer()
        {
            Stop(ncaLayer);
            ncaLayer = null;
        }

        static Process Start(string name, string arguments, int port)
        {
            var dll = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", name, "bin", "Debug", "net10.0", name + ".dll"));
            var process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            for (var deadline = DateTime.Now.AddSeconds(30); DateTime.Now < deadline; Thread.Sleep(100))
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return process;
                }
                catch (SocketException)
                {
                }
            }
            throw new Exception(name + " stand-in did not start");
        }

        static void Stop(Process process)
        {
            if (process == null || process.HasExited)
                return;
            process.Kill();
            process.WaitForExit();
        }

        public void Dispose()
        {
            StopNCALayer();
            Stop(belriro);
        }
    }

    [CollectionDefinition("stand-ins")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }

    /// <summary>
    /// Runs scripts on one thread with a message loop, as the program's forms run (Mono's
    /// WindowsFormsSynchronizationContext serves only the first thread that makes one), and finds
    /// what the forms show.
    /// </summary>
    static class Ui
    {
        static readonly Control invoker = StartThread();

        static Control StartThread()
        {
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                // Application.Exit, which Cancel calls, ends a loop; the next one goes on serving.
                while (true)
                    Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public static void Run(Func<Task> script)
        {
            var done = new TaskCompletionSource<bool>();
            invoker.BeginInvoke(new Action(async () =>
            {
                // The program's awaits come back to this thread through it; a loop that Cancel's
                // Application.Exit ended leaves none behind.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                try
                {
                    await script();
                    done.SetResult(true);
                }
                catch (Exception exception)
                {
                    done.SetException(exception);
                }
                finally
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
                        form.Dispose();
                }
            }));
            Assert.True(done.Task.Wait(TimeSpan.FromMinutes(2)), "the script did not end");
        }

        public static async Task<T> Until<T>(Func<T> find) where T : class
        {
            for (var deadline = DateTime.Now.AddSeconds(30); DateTime.Now < deadline; await Task.Delay(50))
            {
                var found = find();
                if (found != null)
                    return found;
            }
            throw new TimeoutException("nothing turned up");
        }

        /// <summary>
        /// Waits for a modal dialog of the given type (Mono's MessageBoxForm or FileDialogForm),
        /// answers it and gives its caption; start it before the step that opens the dialog.
        /// </summary>
        public static async Task<string> Answer(string typeName, DialogResult result)
        {
            var dialog = await Until(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible));
            dialog.DialogResult = result;
            return dialog.Text;
        }

        public static T Get<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Waits until the signing run in the progress window has ended, as its Close button tells.
        /// </summary>
        public static async Task<SigningProgressForm> Ended()
        {
            var progress = await Until(() => Application.OpenForms.OfType<SigningProgressForm>().FirstOrDefault());
            return await Until(() => Get<Button>(progress, "buttonClose").Enabled ? progress : null);
        }

        public static string NewFile(string name, string text)
        {
            var folder = Path.Combine(Path.GetTempPath(), "ElneVex.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), text);
            return Path.Combine(folder, name);
        }
    }
}
