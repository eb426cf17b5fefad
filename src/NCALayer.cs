/*
 * Talks to a local signing service over a secure WebSocket on a loopback port: it sends JSON
 * requests and turns the JSON replies into strings or exceptions. The public Connect opens one
 * shared static connection and tries several TLS protocol settings in turn. GetActiveTokens and
 * CreateCMSSignatureFromBase64 each send one request and wait for the next text message on that
 * connection. Call Connect first, because both request methods use the connection field without
 * checking it. Don't let requests overlap, because each request takes whatever message arrives
 * next.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Security.Authentication;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;


namespace ElneVex
{
    static class NCALayer
    {
        /// <summary>
        /// Reply shape for getActiveTokens. If "code" is missing, deserialization throws, and the
        /// caller reports that as an undecodable reply. Json.NET fills ResponseObject with the
        /// parsed element values, and GetActiveTokens checks that each one is a string.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        private class GetActiveTokensResponse
        {
            [JsonProperty("code", Required = Required.Always)]
            public string Code { get; set; }

            [JsonProperty("responseObject", Required = Required.Default)]
            public ArrayList ResponseObject { get; set; }

            [JsonProperty("message", Required = Required.Default)]
            public string Message { get; set; }
        }

        /// <summary>
        /// Same reply shape, except that responseObject is a single string, which is returned as
        /// the signature.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        private class CreateCMSSignatureFromBase64Response
        {
            [JsonProperty("code", Required = Required.Always)]
            public string Code { get; set; }

            [JsonProperty("responseObject", Required = Required.Default)]
            public string ResponseObject { get; set; }

            [JsonProperty("message", Required = Required.Default)]
            public string Message { get; set; }
        }
        private static readonly String NCALayerURL = "wss://127.0.0.1:13579";
        /// <summary>
        /// The shared connection. Connect replaces it when it is not open, and both request methods
        /// send on it and listen on it.
        /// </summary>
        private static WebSocket NCALayerConnection;

        /// <summary>
        /// Reuses an open connection as it is. Otherwise it closes the old one, ignoring any
        /// errors, and builds a new socket limited to the given protocols. Whichever of message,
        /// error or close fires first decides the result. If Connect itself throws, the attempt
        /// returns false.
        /// </summary>
        private static async Task<bool> Connect(SslProtocols sslProtocols)
        {
            if (NCALayerConnection != null && NCALayerConnection.ReadyState == WebSocketState.Open)
            {
                return true;
            }
            if (NCALayerConnection != null)
            {
                try
                {
                    NCALayerConnection.Close();
                }
                catch
                {
                }
            }
            NCALayerConnection = new WebSocket(NCALayerURL);
            NCALayerConnection.SslConfiguration.EnabledSslProtocols = sslProtocols;

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            EventHandler<MessageEventArgs> onOpen = (sender, e) => tcs.TrySetResult(true);
            EventHandler<ErrorEventArgs> onError = (sender, e) => tcs.TrySetResult(false);
            // Connect completes only through one of these handlers; the first one to fire decides,
            // and a later error, close or message before they are detached is ignored.
            EventHandler<CloseEventArgs> onClose = (sender, e) => tcs.TrySetResult(false);

            NCALayerConnection.OnMessage += onOpen;
            NCALayerConnection.OnError += onError;
            NCALayerConnection.OnClose += onClose;

            try
            {
                // WebSocket.Connect blocks, so it runs on a pool thread to keep this method
                // asynchronous.
                await Task.Run(NCALayerConnection.Connect);
            }
            catch
            {
                return false;
            }

            bool connected = await tcs.Task;

            NCALayerConnection.OnMessage -= onOpen;
            NCALayerConnection.OnError -= onError;
            NCALayerConnection.OnClose -= onClose;

            return connected;
        }

        /// <summary>
        /// Tries each protocol setting in order and stops at the first success: None, then Tls12,
        /// then Default, then Tls, Tls11 and Tls12 together. Each failed attempt leaves a non-open
        /// socket, which the next attempt closes and replaces. Once a connection is open, later
        /// calls return true at once.
        /// </summary>
        public static async Task<bool> Connect()
        {
            if (await Connect(SslProtocols.None))
            {
                return true;
            }
            if (await Connect(SslProtocols.Tls12))
            {
                return true;
            }
            if (await Connect(SslProtocols.Default))
            {
                return true;
            }
            if (await Connect(SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12))
            {
                return true;
            }
            return false;
        }

        public static async Task<string[]> GetActiveTokens()
        {
            JObject request = new JObject
            {
                ["module"] = "kz.gov.pki.knca.commonUtils",
                ["method"] = "getActiveTokens",
            };

            TaskCompletionSource<String> tcs = new TaskCompletionSource<String>();
            EventHandler<MessageEventArgs> onMessage = null;
            // The handler detaches itself first, so it consumes exactly one message. A binary
            // message fails the task instead of completing it.
            onMessage = (sender, e) =>
            {
                NCALayerConnection.OnMessage -= onMessage;
                if (!e.IsText)
                {
                    tcs.SetException(new Exception("NCALayer вернул не текстовый ответ."));
                    return;
                }
                tcs.SetResult(e.Data);
            };
            // The handler is subscribed before sending, so a reply that arrives at once is not
            // missed.
            NCALayerConnection.OnMessage += onMessage;
            // Send runs off the calling thread, and a send exception becomes false. The handler
            // can then be removed before a plain exception is thrown.
            if (!await Task.Run(() =>
            {
                try
                {
                    NCALayerConnection.Send(request.ToString(Formatting.None));
                }
                catch
                {
                    return false;
                }
                return true;
            }))
            {
                NCALayerConnection.OnMessage -= onMessage;
                throw new Exception("Не удалось отправить запрос к NCALayer.");
            }
            String response = await tcs.Task;

            GetActiveTokensResponse resp;
            try
            {
                resp = JsonConvert.DeserializeObject<GetActiveTokensResponse>(response);
            }
            catch
            {
                throw new Exception("Не удалось декодировать ответ NCALayer: \"" + response + "\"");
            }
            // Only the exact string "200" counts as success. Any other code is reported together
            // with the service's message.
            if (resp.Code != "200")
            {
                throw new Exception("NCALayer вернул код ошибки (" + resp.Code + ") и сообщение \"" + resp.Message + "\"");
            }
            // Copies each element into a string array. For example, ["A","B"] gives a two-element
            // array. A numeric element such as 5, which Json.NET parses as a long, fails the type
            // check, and the whole raw reply is put in the exception.
            String[] result = new String[resp.ResponseObject.Count];
            for (int i = 0; i < resp.ResponseObject.Count; i++)
            {
                if (resp.ResponseObject[i].GetType() != typeof(string))
                {
                    throw new Exception("Неожиданные данные в поле \"responseObject\" ответа NCALayer: \"" + response + "\"");
                }
                result[i] = (string)resp.ResponseObject[i];
            }
            return result;
        }

        public static async Task<string> CreateCMSSignatureFromBase64(string storageType, string dataB64)
        {
            // The args are passed by position: the caller's storage type, the literal "SIGNATURE",
            // the Base64 data, then false.
            JObject request = new JObject
            {
                ["module"] = "kz.gov.pki.knca.commonUtils",
                ["method"] = "createCMSSignatureFromBase64",
                ["args"] = new JArray
                {
                    storageType,
                    "SIGNATURE",
                    dataB64,
                    false,
                }
            };

            TaskCompletionSource<String> tcs = new TaskCompletionSource<String>();
            EventHandler<MessageEventArgs> onMessage = null;
            onMessage = (sender, e) =>
            {
                NCALayerConnection.OnMessage -= onMessage;
                if (!e.IsText)
                {
                    tcs.SetException(new Exception("NCALayer вернул не текстовый ответ."));
                    return;
                }
                tcs.SetResult(e.Data);
            };
            NCALayerConnection.OnMessage += onMessage;
            if (!await Task.Run(() =>
            {
                try
                {
                    NCALayerConnection.Send(request.ToString(Formatting.None));
                }
                catch
                {
                    return false;
                }
                return true;
            }))
            {
                NCALayerConnection.OnMessage -= onMessage;
                throw new Exception("Не удалось отправить запрос к NCALayer.");
            }
            String response = await tcs.Task;

            CreateCMSSignatureFromBase64Response resp;
            try
            {
                resp = JsonConvert.DeserializeObject<CreateCMSSignatureFromBase64Response>(response);
            }
            catch
            {
                throw new Exception("Не удалось декодировать ответ NCALayer: \"" + response + "\"");
            }
            if (resp.Code != "200")
            {
                throw new Exception("NCALayer вернул код ошибки (" + resp.Code + ") и сообщение \"" + resp.Message + "\"");
            }

            // Even with code "200", a missing or empty signature is treated as an error.
            if (String.IsNullOrEmpty(resp.ResponseObject))
            {
                throw new Exception("В ответе NCALayer отсутствует подпись: \"" + response + "\"");
            }
            return resp.ResponseObject;
        }
    }
}
