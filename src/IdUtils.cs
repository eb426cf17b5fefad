/*
 * Embeds an alphanumeric document id into a file name as a "-BelriroId" marker before the last
 * extension, then recovers or removes it. Extraction and stripping each try a match that ends at
 * the next dot, then one that runs to the end of the name, and accept a capture only if it is
 * purely ASCII letters and digits.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ElneVex
{
    /// <summary>
    /// Round trip: InsertIdIntoFileName("report.pdf", "Ab12") gives "report-BelriroIdAb12.pdf",
    /// from which ExtractIdFromFileName returns "Ab12" and StripIdFromFileName returns
    /// "report.pdf".
    /// </summary>
    static class IdUtils
    {
        /// <summary>
        /// Despite the lazy quantifier, the anchors force the whole string to match, and an empty
        /// string fails.
        /// </summary>
        private static readonly Regex isId = new Regex(@"^[abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789]+?$");
        /// <summary>
        /// The lazy capture stops at the first dot after the marker, so "x-BelriroIdAb.c.pdf"
        /// yields "Ab".
        /// </summary>
        private static readonly Regex idFromFileName = new Regex(@"-BelriroId(.+?)\.");
        private static readonly Regex idFromFileNameWithoutExtention = new Regex(@"-BelriroId(.+?)$");
        private static readonly Regex formattedIdFromFileName = new Regex(@"(-BelriroId(.+?))\.");
        private static readonly Regex formattedIdFromFileNameWithoutExtention = new Regex(@"(-BelriroId(.+?))$");

        static bool CheckId(string id)
        {
            return isId.IsMatch(id);
        }

        public static string ExtractIdFromFileName(string fileName)
        {
            var m = idFromFileName.Match(fileName);
            if (m.Success && m.Groups.Count == 2 && CheckId(m.Groups[1].Value))
                return m.Groups[1].Value;
            
            // This covers names with no dot after the marker, such as "x-BelriroIdAb".
            m = idFromFileNameWithoutExtention.Match(fileName);
            if (m.Success && m.Groups.Count == 2 && CheckId(m.Groups[1].Value))
                return m.Groups[1].Value;

            return null;
        }

        public static string InsertIdIntoFileName(string fileName, string documentId)
        {
            // Only the text after the last dot counts as the extension, so "a.tar.gz" becomes
            // "a.tar-BelriroIdX.gz".
            var fileParts = fileName.Split(new[] {'.'});
            // With no dot, the marker is appended at the end.
            if (fileParts.Length == 1)
                return fileName + "-BelriroId" + documentId;

            var nameParts = string.Join(".", fileParts, 0, fileParts.Length - 1);
            return nameParts + "-BelriroId" + documentId + "." + fileParts[fileParts.Length - 1];
        }

        public static string StripIdFromFileName(string fileName)
        {
            string idPart = null;

            var m = formattedIdFromFileName.Match(fileName);
            // Group 1 holds the marker with the id, and group 2 holds only the id, which is the
            // part checked.
            if (m.Success && m.Groups.Count == 3 && CheckId(m.Groups[2].Value))
                idPart = m.Groups[1].Value;

            if (string.IsNullOrEmpty(idPart))
            {
                m = formattedIdFromFileNameWithoutExtention.Match(fileName);
                if (m.Success && m.Groups.Count == 3 && CheckId(m.Groups[2].Value))
                    idPart = m.Groups[1].Value;
            }

            if (string.IsNullOrEmpty(idPart))
                return fileName;
            // Replace removes every occurrence of the matched marker text, not only the matched
            // one.
            return fileName.Replace(idPart, "");
        }
    }
}
