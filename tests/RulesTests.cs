/*
 * Checks two rule sets with no service running. The first is how IdUtils puts a document id into a
 * file name, finds it and strips it. The second is how DocumentInfo turns service JSON into signer
 * and time text.
 */
using System;
using Newtonsoft.Json;
using Xunit;

namespace ElneVex.Tests
{
    public class RulesTests
    {
        [Fact]
        public void IdGoesIntoFileNameAndComesBackOut()
        {
            // The id goes before the last extension as "-BelriroId" plus the id. Only the last dot
            // counts, so "a.tar.gz" gives "a.tar-BelriroIdX.gz". A name without a dot gets it at
            // the end.
            Assert.Equal("report-BelriroIdAb12.pdf", IdUtils.InsertIdIntoFileName("report.pdf", "Ab12"));
            Assert.Equal("a.tar-BelriroIdX.gz", IdUtils.InsertIdIntoFileName("a.tar.gz", "X"));
            Assert.Equal("README-BelriroIdX", IdUtils.InsertIdIntoFileName("README", "X"));

            Assert.Equal("Ab12", IdUtils.ExtractIdFromFileName("report-BelriroIdAb12.pdf"));
            Assert.Equal("X", IdUtils.ExtractIdFromFileName("README-BelriroIdX"));
            // An id holding an underscore is not recognised: extraction gives null and stripping
            // leaves the name unchanged.
            Assert.Null(IdUtils.ExtractIdFromFileName("report-BelriroIdAb_12.pdf"));
            Assert.Null(IdUtils.ExtractIdFromFileName("report.pdf"));

            Assert.Equal("report.pdf", IdUtils.StripIdFromFileName("report-BelriroIdAb12.pdf"));
            Assert.Equal("README", IdUtils.StripIdFromFileName("README-BelriroIdX"));
            Assert.Equal("report-BelriroIdAb_12.pdf", IdUtils.StripIdFromFileName("report-BelriroIdAb_12.pdf"));
        }

        [Fact]
        public void DocumentInfoShowsSignersAndLocalTime()
        {
            var info = JsonConvert.DeserializeObject<DocumentInfo>(@"{""id"": ""Ab12"", ""signatures"": [
                {""storedAt"": ""2026-12-13T10:20:30Z"", ""subject"": ""CN=ИВАНОВ ИВАН, SERIALNUMBER=IIN0, C=KZ""},
                {""storedAt"": ""2026-12-13T11:00:00Z"", ""subject"": ""C=KZ, CN=\""ПЕТРОВ, ПЕТР\""""},
                {""storedAt"": ""2026-12-13T12:00:00Z"", ""subject"": ""O=ТОО Ромашка, C=KZ""}]}");

            // The expected text goes through the same local-time conversion, so the check holds in
            // any time zone.
            Assert.Equal(new DateTime(2026, 12, 13, 10, 20, 30, DateTimeKind.Utc).ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss"), info.Signatures[0].StoredAtAsString());
            // The second subject's quoted CN keeps its inner comma. The third subject has no CN
            // and appears whole, which is why the string shows more commas than signers.
            Assert.Equal("3: ИВАНОВ ИВАН, ПЕТРОВ, ПЕТР, O=ТОО Ромашка, C=KZ", info.BuildSignaturesString());
        }
    }
}
