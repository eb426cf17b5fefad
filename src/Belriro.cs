/*
 * A static client for the BELRIRO document web service. Every call goes through Send, which joins
 * the configured base URL with an API path and posts an optional JSON body as UTF-8. Send turns
 * transport failures and non-success statuses into plain Exceptions whose messages carry the
 * status and body; Decode turns response text into a typed object and wraps its failures the same
 * way. RegisterDocument creates a document with its first signature and returns the id.
 * HashDocumentData, RegisterSignature and GetDocumentInfo then put that id in their paths. One
 * HttpClient is shared by all calls.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace ElneVex
{
    static class Belriro
    {
        /// <summary>
        /// OptIn reads only the "id" property. Required.Always makes a response with no id, or a
        /// null one, fail to deserialize, which Decode reports as an undecodable answer.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        private class RegisterDocumentResponse
        {
            [JsonProperty("id", Required = Required.Always)]
            public string Id { get; set; }
        }

        /// <summary>
        /// Created once and reused for every request of the process. A timeout or lost connection
        /// surfaces as an exception, which Send catches.
        /// </summary>
        private static readonly HttpClient BelriroConnection = new HttpClient();

        public static string BelriroBaseURL
        {
            get { return Properties.Settings.Default.BelriroBaseURL; }
        }

        public static string BuildShowLink(string documentId)
        {
            return BelriroBaseURL + "show/" + documentId;
        }

        /// <summary>
        /// Returns the response body as text when the status is 2xx. A null request sends no body,
        /// as GET requests do.
        /// </summary>
        private static async Task<string> Send(HttpMethod method, string path, JObject request)
        {
            HttpRequestMessage message = new HttpRequestMessage(method, BelriroBaseURL + path);
            if (request != null)
            {
                message.Content = new StringContent(request.ToString(Formatting.None), Encoding.UTF8, "application/json");
            }

            HttpResponseMessage response;
            string body;
            // Both sending and reading the body are covered, so any failure in either is rethrown
            // with only its message behind the fixed prefix.
            try
            {
                response = await BelriroConnection.SendAsync(message);
                body = await response.Content.ReadAsStringAsync();
            }
            catch (Exception exception)
            {
                throw new Exception("Не удалось связаться с BELRIRO: " + exception.Message);
            }
            // The body is read before the status is checked, so the error text includes what the
            // server said, e.g. a 404 whose body is the service's not-found message.
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception("BELRIRO вернул код ошибки (" + (int)response.StatusCode + ") и сообщение \"" + body + "\"");
            }
            return body;
        }

        /// <summary>
        /// Any exception from Json.NET, including a missing required property, is replaced by one
        /// message that quotes the whole response.
        /// </summary>
        private static T Decode<T>(string response)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(response);
            }
            catch
            {
                throw new Exception("Не удалось декодировать ответ BELRIRO: \"" + response + "\"");
            }
        }

        public static async Task<DocumentInfo> GetDocumentInfo(string documentId)
        {
            // EscapeDataString keeps characters such as "/" or "?" inside the one path segment of
            // the id.
            string response = await Send(HttpMethod.Get, "api/documents/" + Uri.EscapeDataString(documentId), null);
            return Decode<DocumentInfo>(response);
        }

        public static async Task<string> RegisterDocument(string fileName, string description, string signatureBase64, string[] emailNotificationsRecipients)
        {
            // The recipients array becomes a JSON array of strings; an empty array is sent as [].
            JObject request = new JObject
            {
                ["fileName"] = fileName,
                ["description"] = description,
                ["signature"] = signatureBase64,
                ["emailNotificationsRecipients"] = new JArray(emailNotificationsRecipients),
            };
            return Decode<RegisterDocumentResponse>(await Send(HttpMethod.Post, "api/documents", request)).Id;
        }

        public static async Task HashDocumentData(string documentId, byte[] data)
        {
            string sha256;
            using (SHA256 hash = SHA256.Create())
            {
                // BitConverter gives "AB-0C-..." for the digest; dropping the hyphens and lowering
                // case yields 64 hex digits such as "ab0c...". Only this digest is sent, never the
                // data.
                sha256 = BitConverter.ToString(hash.ComputeHash(data)).Replace("-", "").ToLowerInvariant();
            }
            JObject request = new JObject
            {
                ["sha256"] = sha256,
            };
            // The response body is not used; only a failure, thrown by Send, matters to the
            // caller.
            await Send(HttpMethod.Post, "api/documents/" + Uri.EscapeDataString(documentId) + "/hashes", request);
        }

        public static async Task RegisterSignature(string documentId, string signatureBase64)
        {
            JObject request = new JObject
            {
                ["signature"] = signatureBase64,
            };
            await Send(HttpMethod.Post, "api/documents/" + Uri.EscapeDataString(documentId) + "/signatures", request);
        }
    }
}
