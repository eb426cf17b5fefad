/*
 * Drives the whole signing run from the form's Load handler as one sequential async pipeline:
 * connect to NCALayer, read the file, pick a key storage type, get a CMS signature, register it
 * with Belriro, optionally copy the file under an id-bearing name, then show the document link.
 * Each step reports progress through UpdateStatus, and any failure calls Fail and returns, so
 * later steps never run. Fail and Success both end the run by disabling Cancel and enabling Close;
 * only Success enables the link controls. The constructor stores the inputs in fields that the
 * pipeline reads, and registering a new document overwrites DocumentId.
 */
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;

namespace ElneVex
{
    public partial class SigningProgressForm : Form
    {
        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760 bytes. Crossing it only asks the user to confirm; it does
        /// not block larger files.
        /// </summary>
        private const long FileSizeWarningThreshold = 10 * 1024 * 1024;

        string FileNameFull = null;
        string FileNameWithoutId = null;

        /// <summary>
        /// For a new document this holds whatever the caller passed until registration replaces it
        /// with the id that Belriro returns.
        /// </summary>
        string DocumentId = null;
        string DocumentDescription = null;
        bool NewDocument = false;
        bool CopyFile = false;
        /// <summary>
        /// Filled during Load and used twice: once for the signature and once for hashing when the
        /// document is new.
        /// </summary>
        byte[] DocumentData = null;
        string[] EmailNotificationsRecipients = null;

        /// <summary>
        /// Only the file name part, without its directory, is shown in the title and stripped of
        /// any embedded id.
        /// </summary>
        public SigningProgressForm(string fileNameFull, string documentId, string documentDescription, bool newDocument, bool copyFile, string[] emailNotificationsRecipients)
        {
            InitializeComponent();

            var simpleFileName = Path.GetFileName(fileNameFull);
            Text = $"{Text}: подписываем \"{simpleFileName}\"";

            FileNameFull = fileNameFull;
            DocumentId = documentId;
            FileNameWithoutId = IdUtils.StripIdFromFileName(simpleFileName);

            DocumentDescription = documentDescription;
            NewDocument = newDocument;
            CopyFile = copyFile;
            EmailNotificationsRecipients = emailNotificationsRecipients;
        }

        #region Progress bar handling

        private void ResetStatus()
        {
            textBoxSigningStatus.Text = string.Empty;
        }

        private void UpdateStatus(string message)
        {
            textBoxSigningStatus.AppendText(message + Environment.NewLine);
            // This progresses pretty fast for the first 3-4 update calls and then slows down progressively.
            progressBarSigningProgress.Value += (30 / ((progressBarSigningProgress.Value * progressBarSigningProgress.Value / 400) + 1));
        }

        /// <summary>
        /// Terminal error state: the message is appended, the bar is filled, and Close becomes the
        /// only usable button.
        /// </summary>
        private void Fail(string message)
        {
            UpdateStatus(message);
            buttonCancel.Enabled = false;
            buttonClose.Enabled = true;
            buttonCopyLinkToClipboard.Enabled = false;
            linkLabelDocumentLink.Enabled = false;
            progressBarSigningProgress.Value = progressBarSigningProgress.Maximum;
        }

        /// <summary>
        /// Terminal success state; it also enables the link label and the copy button, which read
        /// linkLabelDocumentLink.Text.
        /// </summary>
        private void Success(string message)
        {
            UpdateStatus(message);
            buttonCancel.Enabled = false;
            buttonClose.Enabled = true;
            buttonCopyLinkToClipboard.Enabled = true;
            linkLabelDocumentLink.Enabled = true;
            progressBarSigningProgress.Value = progressBarSigningProgress.Maximum;
        }

        #endregion

        #region Document signing

        private async void SigningProgressForm_Load(object sender, EventArgs e)
        {
            ResetStatus();
            // Awaiting returns control to the message loop, so the form can be shown and painted
            // before the first blocking step begins.
            await Task.Delay(1);

            #region Connecting to NCALayer

            UpdateStatus("Подключаемся к NCALayer.");

            bool connected = false;

            // Allows at most nine attempts (1 through 9), with a 500 ms pause after each failed
            // one, including the last. The assignment inside the if keeps the latest result for
            // the check below.
            for (int connectionAttempts = 1; connectionAttempts < 10; connectionAttempts++)
            {
                if (connected = await NCALayer.Connect())
                {
                    break;
                }

                UpdateStatus($"Повторная попытка подключения к NCALayer ({connectionAttempts}).");
                await Task.Delay(500);
            }

            if (!connected)
            {
                Fail("Приложение использует NCALayer для подписания, к сожалению обнуражуить его на вашем компьютере не удалось."
                    + Environment.NewLine
                    + "В том случае, если на вашем компьютере не установлен NCALayer, пожалуйста установите его. Если же NCALayer установлен, но приложение выдает ошибку, свяжитесь, пожалуйста, с нашей технической поддержкой.");
                return;
            }

            #endregion

            #region Reading bytes into memory
            UpdateStatus("Считываем файл в память.");
            FileInfo fileInfo = new FileInfo(FileNameFull);
            // Because of short-circuiting, the confirmation box appears only for files above the
            // threshold.
            if (fileInfo.Length > FileSizeWarningThreshold &&
                MessageBox.Show("Выбранный для подписания файл больше 10 МБ. NCALayer, скорее всего, не сможет его обработать. Вы уверены в том, что хотите попробовать подписать этот файл?",
                    "Файл слишком большой", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                Fail("Пользователь отазался от подписания слишком большого файла.");
                return;
            }

            try
            {
                DocumentData = File.ReadAllBytes(FileNameFull);
            }
            catch (Exception exceptionIO)
            {
                Fail("Не удалось считать файл в память: " + exceptionIO.Message);
                return;
            }
            #endregion

            #region Get Token First
            UpdateStatus("Запрашиваем список доступных типов устройств.");
            string storageType;
            string[] activeTokens;
            try
            {
                activeTokens = await NCALayer.GetActiveTokens();
            }
            catch (Exception exceptionNCAL)
            {
                Fail(exceptionNCAL.Message);
                return;
            }

            // More than one token type fails the run. With none, the user may fall back to the
            // "PKCS12" file storage after confirming. With exactly one, that type is used.
            if (activeTokens.Length > 1)
            {
                Fail("Обнаружено несколько разных типов защищенных хранилищ подключенных к компьютеру."
                    + Environment.NewLine
                    + "В данный момент поддерживается работа только с одним подключенным устройством. Пожалуйста отключите все лишние устройства и попробуйте еще раз.");
                return;
            }
            else if (activeTokens.Length == 0)
            {
                if (MessageBox.Show("Использование файловых хранилищ крайне не безопасно! Вы хотите рисковать и продолжать использовать файловое хранилище?",
                    "Не удалось обнаружить подключенных аппаратных хранилищ ключей",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    Fail("Пользователь отазался использовать файловое хранилище.");
                    return;
                }
                else
                {
                    storageType = "PKCS12";
                }

            }
            else
            {
                storageType = activeTokens[0];
            }
            #endregion                

            #region NCALayer signing
            UpdateStatus("Передаем данные на подпись в NCALayer.");

            string documentDataBase64;
            try
            {
                // The whole file is sent to NCALayer as a single base64 string, which grows the
                // data by about a third, for example 3 MB becomes 4 MB of text.
                documentDataBase64 = Convert.ToBase64String(DocumentData);
            }
            catch
            {
                Fail("Не удалось преобразовать данные документа в base64 для отправки в NCALayer.");
                return;
            }

            string signatureBase64;

            try
            {
                // The chosen storageType decides which key storage NCALayer signs with; any
                // exception message becomes the failure text.
                signatureBase64 = await NCALayer.CreateCMSSignatureFromBase64(storageType, documentDataBase64);
            }
            catch (Exception exceptionNCAL)
            {
                Fail(exceptionNCAL.Message);
                return;
            }
            #endregion

            #region BELRIRO registration
            // A new document is registered under the id-free file name, and the returned id is
            // used right away to record hashes of the raw bytes. An existing document only gets
            // the extra signature under the DocumentId that was passed in.
            if (NewDocument)
            {
                #region Document Registration
                UpdateStatus("Регистрируем документ в BELRIRO.");
                try
                {
                    DocumentId = await Belriro.RegisterDocument(FileNameWithoutId, DocumentDescription, signatureBase64, EmailNotificationsRecipients);
                }
                catch (Exception exceptionBELRIRO)
                {
                    Fail(exceptionBELRIRO.Message);
                    return;
                }
                #endregion

                #region Hashing
                UpdateStatus("Фиксируем хеши данных в BELRIRO.");
                try
                {
                    await Belriro.HashDocumentData(DocumentId, DocumentData);
                }
                catch (Exception exceptionBELRIRO)
                {
                    Fail(exceptionBELRIRO.Message);
                    return;
                }
                #endregion
            }
            else
            {
                #region Additional Signature Registration
                UpdateStatus("Регистрируем подпись в BELRIRO.");
                try
                {
                    await Belriro.RegisterSignature(DocumentId, signatureBase64);
                }
                catch (Exception exceptionBELRIRO)
                {
                    Fail(exceptionBELRIRO.Message);
                    return;
                }
                #endregion
            }

            if (CopyFile)
            {
                #region File Copying
                UpdateStatus("Копируем подписанный файл.");

                // The copy goes in the original file's directory and is named from the id-free
                // name plus the final DocumentId, so a copy from a new document carries the
                // freshly assigned id.
                string copyFileNameWithId = IdUtils.InsertIdIntoFileName(FileNameWithoutId, DocumentId);
                string copyFilePathAndNameWithId = Path.Combine(Path.GetDirectoryName(FileNameFull), copyFileNameWithId);
                // An existing file with the id in its name is left as is. File.Copy without
                // overwrite would throw on it. A failed copy is reported and the link still shown.
                if (!File.Exists(copyFilePathAndNameWithId))
                {
                    try
                    {
                        File.Copy(FileNameFull, copyFilePathAndNameWithId);
                    }
                    catch (Exception exceptionIO)
                    {
                        UpdateStatus("Не удалось скопировать подписанный файл: " + exceptionIO.Message);
                    }
                }
                #endregion
            }

            #endregion

            // The label text becomes the link that the click and clipboard handlers use later.
            string showLink = Belriro.BuildShowLink(DocumentId);
            linkLabelDocumentLink.Text = showLink;
            Success($"Документ успешно зарегистрирова в BELRIRO с идентификатором \"{DocumentId}\" и доступен по ссылке:" + Environment.NewLine
            + showLink);
        }

        #endregion

        /// <summary>
        /// Enabled only after Fail or Success, so the form can't be closed this way while the
        /// pipeline is still running.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Confirming exits the whole application rather than just this form; any exception thrown
        /// by Application.Exit is swallowed.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы уверены в том, что хотите прервать операцию и закрыть приложение?", "Отменить и закрыть", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                try
                {
                    Application.Exit();
                }
                catch { }
            }
        }

        private void linkLabelDocumentLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The label's current text is handed to Process.Start, so it depends on the link set
            // at the end of a successful run.
            Process.Start(linkLabelDocumentLink.Text);
        }

        private void buttonCopyLinkToClipboard_Click(object sender, EventArgs e)
        {
            // Copies the same text the label shows; the button is enabled only by Success.
            Clipboard.SetText(linkLabelDocumentLink.Text);
        }
    }
}
