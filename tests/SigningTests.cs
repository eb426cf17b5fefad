/*
 * Runs whole signing runs against the BELRIRO and NCALayer processes and checks the results. A run
 * goes either straight into SigningProgressForm through Run or through SignForm's Sign button. The
 * checks cover the status text, the link, the copied file and what the BELRIRO process reports
 * afterwards. Each test starts NCALayer with the token types and subject it needs, because
 * StartNCALayer replaces any running process. With no token types, the program asks whether to use
 * the file store.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace ElneVex.Tests
{
    [Collection("stand-ins")]
    public class SigningTests
    {
        static string Status(Form progress)
        {
            return Ui.Get<TextBox>(progress, "textBoxSigningStatus").Text;
        }

        /// <summary>
        /// Opens the progress window with no recipients. It waits until the Close button is
        /// enabled, which marks the run's end, and returns the status text. An empty documentId
        /// with newDocument true registers a new document.
        /// </summary>
        static string Run(string file, string documentId, bool newDocument, bool copyFile = false)
        {
            string status = null;
            Ui.Run(async () =>
            {
                new SigningProgressForm(file, documentId, Path.GetFileName(file), newDocument, copyFile, new string[0]).Show();
                status = Status(await Ui.Ended());
            });
            return status;
        }

        [Fact]
        public void NewDocumentIsSignedWithFileStoreRegisteredAndCopied()
        {
            StandIns.StartNCALayer();
            var file = Ui.NewFile("contract.txt", "договор");
            Ui.Run(async () =>
            {
                var form = new SignForm(file);
                form.Show();
                // NCALayer was started with no token types, so the program asks about the file
                // store. Yes lets it sign with the PKCS12 store.
                var question = Ui.Answer("MessageBoxForm", DialogResult.Yes);
                Ui.Get<Button>(form, "buttonSign").PerformClick();
                Assert.Equal("Не удалось обнаружить подключенных аппаратных хранилищ ключей", await question);
                var progress = await Ui.Ended();

                var link = Ui.Get<LinkLabel>(progress, "linkLabelDocumentLink").Text;
                Assert.StartsWith("http://127.0.0.1:18181/show/", link);
                // The id is the last path segment of the link, e.g. ".../show/Ab12" gives "Ab12".
                var id = link.Substring(link.LastIndexOf('/') + 1);
                Assert.EndsWith("\"" + id + "\" и доступен по ссылке:" + Environment.NewLine + link + Environment.NewLine, Status(progress));
                // The signed copy gets the id before its extension, sits next to the original and
                // keeps its content.
                Assert.Equal("договор", File.ReadAllText(Path.Combine(Path.GetDirectoryName(file), "contract-BelriroId" + id + ".txt")));
                Assert.Equal("1: ТЕСТОВ ТЕСТ", (await Belriro.GetDocumentInfo(id)).BuildSignaturesString());
            });
        }

        [Fact]
        public void SignatureIsAddedToRegisteredDocumentWithTheOneToken()
        {
            StandIns.StartNCALayer();
            string id = null;
            Ui.Run(async () => id = await SignFormTests.RegisterDocument());
            // The restart replaces the first NCALayer. The second signature comes from a
            // certificate with another subject, and the single token type means no file-store
            // question appears.
            StandIns.StartNCALayer("--subject", "CN=ПЕТРОВ ПЕТР, C=KZ", "AKKaztokenStore");
            Ui.Run(async () =>
            {
                var form = new SignForm(Ui.NewFile("report-BelriroId" + id + ".txt", "text"));
                form.Show();
                var signatures = Ui.Get<TextBox>(form, "textBoxDocumentSignatures");
                // The button is clicked only after the document info has loaded, so the run adds a
                // signature to that document instead of registering a new one.
                await Ui.Until(() => signatures.Text.StartsWith("1") ? signatures : null);
                Ui.Get<Button>(form, "buttonSign").PerformClick();
                Assert.Contains("успешно", Status(await Ui.Ended()));

                // The service lists the signatures in the order they were added.
                Assert.Equal("2: ТЕСТОВ ТЕСТ, ПЕТРОВ ПЕТР", (await Belriro.GetDocumentInfo(id)).BuildSignaturesString());
            });
        }

        [Fact]
        public void FailedCopyStillShowsTheLink()
        {
            StandIns.StartNCALayer("AKKaztokenStore");
            // The name fits the file system's limit, the same name with the id does not.
            var status = Run(Ui.NewFile("Договор поставки медицинского оборудования и расходных материалов для городской поликлиники номер семь на период с января по декабрь.txt", "text"), "", true, true);
            // A failed copy is reported, yet the registration still succeeds and is reported.
            Assert.Contains("Не удалось скопировать подписанный файл: ", status);
            Assert.Contains("успешно зарегистрирова", status);
        }

        [Fact]
        public void LinkIsCopiedAndCloseEndsTheProgram()
        {
            StandIns.StartNCALayer("AKKaztokenStore");
            Ui.Run(async () =>
            {
                var form = new SignForm(Ui.NewFile("report.txt", "text"));
                form.Show();
                Ui.Get<Button>(form, "buttonSign").PerformClick();
                var progress = await Ui.Ended();

                Ui.Get<Button>(progress, "buttonCopyLinkToClipboard").PerformClick();
                var clipboard = await Task.Run(() =>
                {
                    // Reads the X11 clipboard with xclip, so this test needs xclip and a display.
                    var xclip = Process.Start(new ProcessStartInfo("xclip", "-o -selection clipboard") { UseShellExecute = false, RedirectStandardOutput = true });
                    return xclip.StandardOutput.ReadToEnd();
                });
                Assert.Equal(Ui.Get<LinkLabel>(progress, "linkLabelDocumentLink").Text, clipboard);
                Ui.Get<Button>(progress, "buttonClose").PerformClick();
                // Closing the progress window also disposes the SignForm that started the run.
                await Ui.Until(() => form.IsDisposed ? form : null);
            });
        }

        [Fact]
        public void UnreachableNCALayerFailsAfterRetries()
        {
            StandIns.StopNCALayer();
            var status = Run(Ui.NewFile("report.txt", "text"), "", true);
            // With NCALayer stopped, the program keeps retrying, and the status reaches at least
            // its ninth retry message before giving up.
            Assert.Contains("Повторная попытка подключения к NCALayer (9).", status);
            Assert.Contains("обнуражуить его на вашем компьютере не удалось", status);
        }

        [Fact]
        public void FileOpenElsewhereFailsTheRun()
        {
            StandIns.StartNCALayer("AKKaztokenStore");
            var file = Ui.NewFile("report.txt", "text");
            // An open stream with FileShare.None keeps the program from reading the file, and the
            // run reports the read failure.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.Contains("Не удалось считать файл в память: ", Run(file, "", true));
        }

        [Fact]
        public void SeveralTokenTypesFail()
        {
            StandIns.StartNCALayer("AKKaztokenStore", "AKKZIDCardStore");
            // Two different token types connected at once fail the run.
            Assert.Contains("Обнаружено несколько разных типов защищенных хранилищ", Run(Ui.NewFile("report.txt", "text"), "", true));
        }

        [Fact]
        public void NCALayerErrorAnswerShowsItsCodeAndMessage()
        {
            StandIns.StartNCALayer("AKKaztokenStore");
            // Signing an empty file makes NCALayer answer code 500 with a message, and the status
            // shows both.
            Assert.Matches("NCALayer вернул код ошибки \\(500\\) и сообщение \"[^\"]+\"", Run(Ui.NewFile("empty.txt", ""), "", true));
        }

        [Fact]
        public void BelriroErrorAnswerShowsItsStatusAndBody()
        {
            StandIns.StartNCALayer("AKKaztokenStore");
            // With newDocument false and an id the service does not know, the 404 status and body
            // appear exactly as Send formats them.
            Assert.Contains("BELRIRO вернул код ошибки (404) и сообщение \"Документ \"NoSuch12\" не найден.\"", Run(Ui.NewFile("report.txt", "text"), "NoSuch12", false));
        }
    }
}
