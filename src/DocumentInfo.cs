/*
 * Holds the document data that the service returns and turns it into display text. Only the
 * signatures list is read, each entry with its stored time and certificate subject. A missing
 * "signatures", "storedAt" or "subject" fails deserialization because each is Required.Always.
 * Each signature gives a local-time string and a signer name taken from the subject's CN.
 * BuildSignaturesString joins those names after a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Newtonsoft.Json;


namespace ElneVex
{
    [JsonObject(MemberSerialization.OptIn)]
    class DocumentInfo
    {
        [JsonObject(MemberSerialization.OptIn)]
        public class Signature
        {
            /// <summary>
            /// The CN value of a subject DN such as "CN=ИВАНОВ ИВАН, SERIALNUMBER=IIN0, C=KZ",
            /// quoted or not.
            /// </summary>
            private static readonly Regex subjectCN = new Regex(@"(?:^|[,;+])\s*CN\s*=\s*(""(?:[^""]|"""")*""|[^,;+]*)", RegexOptions.IgnoreCase);

            [JsonProperty("storedAt", Required = Required.Always)]
            public DateTime StoredAt { get; set; }

            [JsonProperty("subject", Required = Required.Always)]
            public string Subject { get; set; }

            public string StoredAtAsString()
            {
                // A "Z" time string is read as UTC, so ToLocalTime shifts it to the machine's zone
                // before it is shown as day.month.year with 24-hour time.
                return StoredAt.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss");
            }

            public string ExtractSubjectCN()
            {
                // The CN must follow the start or a ",", ";" or "+" separator. A value in quotes
                // may hold separators and doubled quotes; an unquoted value stops at the next
                // separator.
                var m = subjectCN.Match(Subject);
                // A subject with no CN is shown whole, e.g. "O=X, C=KZ" stays "O=X, C=KZ".
                if (!m.Success)
                    return Subject;

                var cn = m.Groups[1].Value.Trim();
                // For C=KZ, CN="A, B" the group is "\"A, B\"", which becomes A, B. The Length
                // check keeps a lone quote character from being cut.
                if (cn.Length > 1 && cn.StartsWith("\"") && cn.EndsWith("\""))
                    cn = cn.Substring(1, cn.Length - 2).Replace("\"\"", "\"");
                return cn;
            }
        }

        [JsonProperty("signatures", Required = Required.Always)]
        public List<Signature> Signatures { get; set; }

        public string BuildSignaturesString()
        {
            // The names are joined with ", " and are not escaped, so with the CN "A, B" the result
            // "2: A, B, C" cannot tell two signers from three by its commas.
            return Signatures.Count + ": " + String.Join(", ", Signatures.Select(s => s.ExtractSubjectCN()));
        }
    }
}
