using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace ElneVex.Tests
{
    [Collection("stand-ins")]
    public class SignFormTests
    {
        /// <summary>
        /// Registers a document carrying exactly one signature and returns its id; SigningTests
        /// uses it too. The "PKCS12" store is used because the NCALayer process accepts it whatever
        /// token types it was started with.
        /// </summary>
        internal static async Task<string> RegisterDocument()
        {
            Assert.True(await NCALayer.Connect());
            var signature = await NCALayer.CreateCMSSignatureFromBase64("PKCS12", Convert.ToBase64String(new byte[] { 1, 2, 3 }));
            return await Belriro.RegisterDocument("report.txt", "report.txt", signature, new string[0]);
        }

        [Fact]
        public void FileWithoutIdOpensInNewDocumentMode()
        {
            var file = Ui.NewFile("contract.txt", "text");
            Ui.Run(async () =>
            {
                var form = new SignForm(file);
                form.Show();
                await Task.Yield();

                // With no id in the name, the description defaults to the file name and the form
                // starts in new-document mode, with the recipients field open and the
                // registered-document group closed.
                Assert.Equal("contract.txt", Ui.Get<TextBox>(form, "textBoxFileName").Text);
                Assert.Equal(file, Ui.Get<TextBox>(form, "textBoxFilePath").Text);
                Assert.Equal("contract.txt", Ui.Get<TextBox>(form, "textBoxNewDocumentDescription").Text);
                Assert.True(Ui.Get<CheckBox>(form, "checkBoxNewDocument").Checked);
                Assert.True(Ui.Get<TextBox>(form, "textBoxEmailNotificationsRecipients").Enabled);
                Assert.False(Ui.Get<GroupBox>(form, "groupBoxRegisteredDocument").Enabled);
            });
        }

        [Fact]
        public void NoFileAsksForOneAndCancelCloses()
        {
            Ui.Run(async () =>
            {
                var form = new SignForm(null);
                // Answer is started before Show, because showing a form with no file opens the
                // file dialog at once.
                var cancel = Ui.Answer("DialogForm", DialogResult.Cancel);
                form.Show();
                Assert.Equal("Выберите файл для подписания", await cancel);
                // Cancelling the file choice disposes the form, which Until polls for.
                await Ui.Until(() => form.IsDisposed ? form : null);
            });
        }

        [Fact]
        public void IdInFileNameShowsRegisteredDocument()
        {
            Ui.Run(async () =>
            {
                // The document has one signature, so the signatures text starting with "1" tells
                // that the asynchronous lookup has filled the fields.
                var id = await RegisterDocument();
                var form = new SignForm(Ui.NewFile("report-BelriroId" + id + ".txt", "text"));
                form.Show();
                var signatures = Ui.Get<TextBox>(form, "textBoxDocumentSignatures");
                await Ui.Until(() => signatures.Text.StartsWith("1") ? signatures : null);

                Assert.Equal("1: ТЕСТОВ ТЕСТ", signatures.Text);
                // The registered-by text is the first signature's local time in StoredAtAsString's
                // format, followed by its CN in parentheses.
                Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d \(ТЕСТОВ ТЕСТ\)$", Ui.Get<TextBox>(form, "textBoxDocumentRegisteredBy").Text);
                // The link is built from the base URL that StandIns points at port 18181.
                Assert.Equal("http://127.0.0.1:18181/show/" + id, Ui.Get<LinkLabel>(form, "linkLabelDocumentLink").Text);
                Assert.Equal(id, Ui.Get<TextBox>(form, "textBoxDocumentId").Text);
                Assert.False(Ui.Get<CheckBox>(form, "checkBoxNewDocument").Checked);
                Assert.True(Ui.Get<GroupBox>(form, "groupBoxRegisteredDocument").Enabled);
                Assert.False(Ui.Get<TextBox>(form, "textBoxEmailNotificationsRecipients").Enabled);
            });
        }

        [Fact]
        public void UnknownIdShowsErrorAndClearsFields()
        {
            Ui.Run(async () =>
            {
                var form = new SignForm(Ui.NewFile("report.txt", "text"));
                form.Show();
                var error = Ui.Answer("MessageBoxForm", DialogResult.OK);
                // Setting the id text starts a lookup. The BELRIRO process answers 404 for an id
                // it does not know, and the error dialog follows.
                Ui.Get<TextBox>(form, "textBoxDocumentId").Text = "NoSuch12";

                Assert.Equal("Ошибка получения данных о подписанном документе.", await error);
                // The form is disabled during the lookup, so waiting for Enabled waits for the
                // lookup's end before the fields are checked.
                await Ui.Until(() => form.Enabled ? form : null);
                Assert.Equal("", Ui.Get<TextBox>(form, "textBoxDocumentRegisteredBy").Text);
                Assert.Equal("", Ui.Get<TextBox>(form, "textBoxDocumentSignatures").Text);
            });
        }

        [Fact]
        public void NewDocumentBoxSwitchesModes()
        {
            Ui.Run(async () =>
            {
                var form = new SignForm(Ui.NewFile("report.txt", "text"));
                form.Show();
                await Task.Yield();
                var newDocument = Ui.Get<CheckBox>(form, "checkBoxNewDocument");

                // The checkbox switches the modes at once: unchecked enables the
                // registered-document group and disables the new-document fields, and checked does
                // the reverse.
                newDocument.Checked = false;
                Assert.True(Ui.Get<GroupBox>(form, "groupBoxRegisteredDocument").Enabled);
                Assert.False(Ui.Get<TextBox>(form, "textBoxNewDocumentDescription").Enabled);
                Assert.False(Ui.Get<TextBox>(form, "textBoxEmailNotificationsRecipients").Enabled);

                newDocument.Checked = true;
                Assert.False(Ui.Get<GroupBox>(form, "groupBoxRegisteredDocument").Enabled);
                Assert.True(Ui.Get<TextBox>(form, "textBoxNewDocumentDescription").Enabled);
                Assert.True(Ui.Get<TextBox>(form, "textBoxEmailNotificationsRecipients").Enabled);
            });
        }

        [Fact]
        public void BadOrTooManyRecipientsShowErrorAndSignNothing()
        {
            Ui.Run(async () =>
            {
                var form = new SignForm(Ui.NewFile("report.txt", "text"));
                form.Show();
                var recipients = Ui.Get<TextBox>(form, "textBoxEmailNotificationsRecipients");

                // A token that is not an address rejects the whole list before anything is signed.
                recipients.Text = "a@b.kz not-an-address";
                var error = Ui.Answer("MessageBoxForm", DialogResult.OK);
                Ui.Get<Button>(form, "buttonSign").PerformClick();
                Assert.Equal("Не корректный список получателей уведомлений по электронной почте.", await error);

                // Eleven valid addresses are rejected as too many.
                recipients.Text = string.Join(" ", Enumerable.Range(1, 11).Select(i => "r" + i + "@b.kz"));
                error = Ui.Answer("MessageBoxForm", DialogResult.OK);
                Ui.Get<Button>(form, "buttonSign").PerformClick();
                Assert.Equal("Слишком много получателей уведомлений по электронной почте.", await error);

                // No progress window was opened, so neither rejected list started a signing run.
                Assert.Empty(Application.OpenForms.OfType<SigningProgressForm>());
            });
        }

        [Fact]
        public void UsedRecipientsAreRememberedAndOffered()
        {
            // The ticks make the line unique, so a line saved by an earlier test run cannot pass
            // the check.
            var line = "a" + DateTime.Now.Ticks + "@b.kz c@d.kz";
            // With no token types, signing asks about the file store. Answering No ends the run
            // with the refusal text, yet the recipients line has been saved by then.
            StandIns.StartNCALayer();
            Ui.Run(async () =>
            {
                var form = new SignForm(Ui.NewFile("report.txt", "text"));
                form.Show();
                Ui.Get<TextBox>(form, "textBoxEmailNotificationsRecipients").Text = line;
                var question = Ui.Answer("MessageBoxForm", DialogResult.No);
                Ui.Get<Button>(form, "buttonSign").PerformClick();
                await question;
                Assert.EndsWith("Пользователь отазался использовать файловое хранилище." + Environment.NewLine, Ui.Get<TextBox>(await Ui.Ended(), "textBoxSigningStatus").Text);

                // The remembered lines are kept in a file next to the test binaries.
                Assert.Contains(line, File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "known-email-notifications-recipients.txt")));
                var next = new SignForm(Ui.NewFile("report.txt", "text"));
                // The new form is never shown, so the autocomplete list is filled when the form is
                // constructed.
                Assert.Contains(line, Ui.Get<TextBox>(next, "textBoxEmailNotificationsRecipients").AutoCompleteCustomSource.Cast<string>());
            });
        }
    }
}
