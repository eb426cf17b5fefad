/*
 * Lets the user pick a file and either register it as a new document or add a signature to a
 * registered one, then hands the choice to a SigningProgressForm. The constructor fills the file
 * boxes from the given path and loads recipient autocomplete entries from a text file beside the
 * program. When the form is shown, it asks for a file if none was given, then sets the mode from
 * whether the file name holds a document id. Setting that mode raises CheckedChanged and
 * TextChanged, which switch controls on and off and look up the document. The Sign click checks
 * the recipients, saves their text, opens the progress form and hides this one.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;

namespace ElneVex
{
    public partial class SignForm : Form
    {
        /// <summary>
        /// Each line is one whole text the user once typed into the recipients box, not one
        /// address, because the Sign click appends the box text as it stands.
        /// </summary>
        static readonly string KnownEmailNotificationsRecipientsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "known-email-notifications-recipients.txt");
        private string[] knownEmailNotificationsRecipients;

        public SignForm(string filePath)
        {
            InitializeComponent();

            // A missing or nonexistent path leaves the path box empty, so SignForm_Shown asks for a
            // file.
            if (!String.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                this.textBoxFilePath.Text = filePath;
                this.textBoxFileName.Text = Path.GetFileName(filePath);
            }

            if (File.Exists(KnownEmailNotificationsRecipientsFile))
            {
                // These lines become the autocomplete suggestions and are also what the Sign click
                // checks to avoid saving a text twice.
                knownEmailNotificationsRecipients = File.ReadAllLines(KnownEmailNotificationsRecipientsFile);
            }
            else
            {
                knownEmailNotificationsRecipients = new string[] { };
            }

            var knownEmailNotificationsRecipientsSource = new AutoCompleteStringCollection();
            knownEmailNotificationsRecipientsSource.AddRange(knownEmailNotificationsRecipients);

            this.textBoxEmailNotificationsRecipients.AutoCompleteCustomSource = knownEmailNotificationsRecipientsSource;
            this.textBoxEmailNotificationsRecipients.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.textBoxEmailNotificationsRecipients.AutoCompleteSource = AutoCompleteSource.CustomSource;
        }

        private void SignForm_Shown(object sender, EventArgs e)
        {
            // An empty path box means the constructor got no existing file; cancelling the dialog
            // closes the form with nothing signed.
            if (String.IsNullOrEmpty(textBoxFilePath.Text))
            {
                if (openFileDialogFileToSign.ShowDialog() != DialogResult.OK)
                {
                    this.Close();
                    return;
                }

                // SafeFileName is the name without its folder, which matches what the constructor
                // puts in this box.
                textBoxFileName.Text = openFileDialogFileToSign.SafeFileName;
                textBoxFilePath.Text = openFileDialogFileToSign.FileName;
            }   
            
            // Whether the file name yields an id picks the mode: no id means a new document,
            // otherwise a signature is added to the document with that id.
            var documentId = IdUtils.ExtractIdFromFileName(textBoxFileName.Text);
            var documentDescription = IdUtils.StripIdFromFileName(textBoxFileName.Text);
            if (String.IsNullOrEmpty(documentId))
            {
                // The box starts unchecked, so this raises CheckedChanged, which disables the
                // registered-document group and enables the description and recipients boxes.
                checkBoxNewDocument.Checked = true;
                textBoxNewDocumentDescription.Text = documentDescription;
            }
            else
            {
                checkBoxNewDocument.Checked = false;
                // Assigning the id raises TextChanged, which starts the lookup of the registered
                // document.
                textBoxDocumentId.Text = documentId;
                textBoxNewDocumentDescription.Text = documentDescription;
                // Needed because assigning false to an already unchecked box raises no
                // CheckedChanged, so the handler would not disable the description box.
                textBoxNewDocumentDescription.Enabled = false;
            }

            // Brings the form to the front after the file dialog has closed.
            this.Activate();
        }

        /// <summary>
        /// Keeps the two modes apart: the registered-document group is enabled only for an existing
        /// document, and the description and recipients boxes only for a new one.
        /// </summary>
        private void checkBoxNewDocument_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxNewDocument.Checked)
            {
                groupBoxRegisteredDocument.Enabled = false;
                labelNewDocumentDescription.Enabled = true;
                textBoxNewDocumentDescription.Enabled = true;
                textBoxEmailNotificationsRecipients.Enabled = true;
            }
            else
            {
                groupBoxRegisteredDocument.Enabled = true;
                labelNewDocumentDescription.Enabled = false;
                textBoxNewDocumentDescription.Enabled = false;
                textBoxEmailNotificationsRecipients.Enabled = false;
            }      
        }

        private string[] ExtractEmailNotificationsRecipients()
        {
            List<string> recipients = new List<string>();
            if (!(String.IsNullOrEmpty(textBoxEmailNotificationsRecipients.Text)))
            {
                var emailAddresses = textBoxEmailNotificationsRecipients.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var emailAddressSuggestion in emailAddresses)
                {
                    var emailAddress = emailAddressSuggestion.Trim();

                    var mailAddress = new System.Net.Mail.MailAddress(emailAddress);
                    if (mailAddress.Address != emailAddress)
                    {
                        throw new Exception("Не корректный адрес электронной почты");
                    }

                    recipients.Add(emailAddress);
                }
            }
            return recipients.ToArray();
        }

        private void buttonSign_Click(object sender, EventArgs e)
        {
            String[] emailNotificationsRecipients = new string[] { };
            try
            {
                emailNotificationsRecipients = ExtractEmailNotificationsRecipients();
            }
            catch
            {
                MessageBox.Show(
                    "Список получателей уведомлений по электронной почте должен содержать адреса электронной почты разделенные пробелами.",
                    "Не корректный список получателей уведомлений по электронной почте.",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
			    return;
            }
			// Ten addresses pass and an eleventh is refused; duplicates count toward the limit.
			if (emailNotificationsRecipients.Length > 10)
			{
                MessageBox.Show(
                    "В данный момент поддерживается отправка уведомлений по электронной почте не более чем 10 получателям.",
                    "Слишком много получателей уведомлений по электронной почте.",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
			    return;
			}

            if (!(String.IsNullOrEmpty(textBoxEmailNotificationsRecipients.Text)))
            {
                if (Array.IndexOf(knownEmailNotificationsRecipients, textBoxEmailNotificationsRecipients.Text) == -1)
                {
                    // A folder that can't be written to, such as Program Files, leaves the line
                    // unsaved, and signing goes on.
                    try
                    {
                        File.AppendAllLines(KnownEmailNotificationsRecipientsFile, new string[] { textBoxEmailNotificationsRecipients.Text });
                    }
                    catch { }
                }
            }

            // The id and the description are both passed whichever mode is checked.
            SigningProgressForm signingProgressForm = new SigningProgressForm(
                fileNameFull: textBoxFilePath.Text, 
                documentId: textBoxDocumentId.Text,
                documentDescription: textBoxNewDocumentDescription.Text,
                newDocument: checkBoxNewDocument.Checked,
                copyFile: checkBoxCopyFile.Checked,
				emailNotificationsRecipients: emailNotificationsRecipients);
            signingProgressForm.Show();
            // This form is hidden rather than closed, and it closes once the progress form starts
            // closing.
            signingProgressForm.FormClosing += (object s, FormClosingEventArgs ev) => { this.Close(); };
            this.Hide();
        }

        /// <summary>
        /// Runs on every change to the id, typed or set in SignForm_Shown. Disabling the whole form
        /// while the request is pending stops further typing from starting another lookup.
        /// </summary>
        private async void textBoxDocumentId_TextChanged(object sender, EventArgs e)
        {
            linkLabelDocumentLink.Text = Belriro.BuildShowLink(textBoxDocumentId.Text);
            textBoxDocumentRegisteredBy.Text = "...";
            textBoxDocumentSignatures.Text = "...";

            this.Enabled = false;

            DocumentInfo documentInfo;
            try
            {
                documentInfo = await Belriro.GetDocumentInfo(textBoxDocumentId.Text);
            }
            catch (Exception exception)
            {
                // On failure the two info boxes are cleared; the finally block re-enables the form
                // on this path as well.
                MessageBox.Show(
                    exception.Message,
                    "Ошибка получения данных о подписанном документе.",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                textBoxDocumentRegisteredBy.Text = String.Empty;
                textBoxDocumentSignatures.Text = String.Empty;
                return;
            }
            finally
            {
                this.Enabled = true;
            }

            // The first signature in the list is shown as the registration, with its stored time
            // and subject CN.
            textBoxDocumentRegisteredBy.Text = documentInfo.Signatures[0].StoredAtAsString() + " (" + documentInfo.Signatures[0].ExtractSubjectCN() + ")";
            textBoxDocumentSignatures.Text = documentInfo.BuildSignaturesString();
        }

        private void linkLabelDocumentLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the link text, set from the id in textBoxDocumentId_TextChanged, with
            // Process.Start.
            System.Diagnostics.Process.Start(linkLabelDocumentLink.Text);
        }
    }
}
