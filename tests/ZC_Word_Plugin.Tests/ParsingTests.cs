/*
 * Checks how JsonParsor.JsonParse turns JSON text into a DataTable, and that Crypt.Decrypt undoes
 * Crypt.Encrypt. Each fact builds its own input and inspects column names, row ItemArrays or a
 * decrypted string, so the facts share no state and can run in any order.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using ZC_Word_Plugin.Classes;

namespace ZC_Word_Plugin.Tests
{
    /// <summary>JsonParsor's rules and Crypt's round trip.</summary>
    public class ParsingTests
    {
        [Fact]
        public void ColumnsComeFromKeysAndAMissingKeyIsDBNull()
        {
            // The key before '[' is dropped, and each object inside is a row.
            DataTable table = JsonParsor.JsonParse("{\"rows\":[{\"a\":\"1\",\"b\":\"x\"},{\"b\":\"y\",\"c\":\"2\"}]}");
            // Columns follow the order in which keys are first met across all rows: a and b come
            // from row one, then c from row two.
            Assert.Equal(new[] { "a", "b", "c" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Row one has no c key, so that cell stays DBNull and does not become an empty string.
            Assert.Equal(new object[] { "1", "x", DBNull.Value }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { DBNull.Value, "y", "2" }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void NumbersAndStringsAreKeptAsText()
        {
            // The quoted value holds a comma and a closing brace, which must not end the field or
            // the object. The second row lists its keys in reverse order and has an empty string.
            DataTable table = JsonParsor.JsonParse("{\"r\":[{\"n\":42,\"s\":\"a,b}\"},{\"s\":\"\",\"n\":7}]}");
            // The first row fixed the columns as n then s, so the bare number 42 is stored as the
            // text "42".
            Assert.Equal(new object[] { "42", "a,b}" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "7", "" }, table.Rows[1].ItemArray);
            // Signs, points, true at an object's end, null and escaped quotes; null leaves DBNull.
            table = JsonParsor.JsonParse("{\"r\":[{\"n\":-1.5,\"b\":true},{\"s\":\"say \\\"hi\\\"\",\"z\":null,\"n\":7}]}");
            // The columns are now n, b, s, z. Row one has no s or z, so both of those cells are
            // DBNull.
            Assert.Equal(new object[] { "-1.5", "true", DBNull.Value, DBNull.Value }, table.Rows[0].ItemArray);
            // Row two's n lands in column n even though it is written last. b is absent and z was
            // null, so both are DBNull, and the escaped quotes come back without their
            // backslashes.
            Assert.Equal(new object[] { "7", DBNull.Value, "say \"hi\"", DBNull.Value }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void AClosingBraceOutsideAnObjectEndsTheParse()
        {
            // Once the array and its outer object close, parsing stops, so the trailing object
            // never becomes a row.
            DataTable table = JsonParsor.JsonParse("{\"r\":[{\"a\":\"1\"}]}{\"a\":\"2\"}");
            // Exactly one row results, with "1" in its first column.
            Assert.Equal(new object[] { "1" }, table.Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void DecryptUndoesEncryptOnlyWithTheSameArguments()
        {
            Crypt crypt = new Crypt();
            string encrypted = crypt.Encrypt("True|host|user|pw|8080|CORP|", "pass phrase", "salt value", "SHA1", 3, "0123456789abcdef", 256);
            // The host text must not appear in plain form in the output.
            Assert.DoesNotContain("host", encrypted);
            Assert.Equal("True|host|user|pw|8080|CORP|", crypt.Decrypt(encrypted, "pass phrase", "salt value", "SHA1", 3, "0123456789abcdef", 256));
            // Only the sixteen-character argument changes here; the test expects different text
            // back, not an exception.
            Assert.NotEqual("True|host|user|pw|8080|CORP|", crypt.Decrypt(encrypted, "pass phrase", "salt value", "SHA1", 3, "fedcba9876543210", 256));
        }
    }
}
