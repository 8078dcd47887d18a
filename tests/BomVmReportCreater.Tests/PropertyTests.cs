/*
 * Passes command lines split on spaces to Property.ParseArgument and compares its result and
 * LastErrorMessage with the formatted resource strings. In a line, {t} becomes an existing empty
 * temp file and {o} the temp folder, so template and output folder checks pass where a case needs
 * them, while the literal paths given elsewhere fail. The constructor creates the template file
 * and Dispose deletes it.
 */
using System;
using System.IO;
using Xunit;
using Resources = BomVmReportCreater.Properties.Resources;

namespace BomVmReportCreater.Tests
{
  // Property.ParseArgument as Program.Main calls it: false + LastErrorMessage on a bad command line.
  public class PropertyTests : IDisposable
  {
    private readonly string _template;
    private readonly string _outdir;

    public PropertyTests()
    {
      // GetTempFileName creates an empty file, so -template points at a file that exists, unlike
      // the /no/such path that is rejected below.
      _template = Path.GetTempFileName();
      _outdir = Path.GetTempPath();
    }

    public void Dispose()
    {
      File.Delete(_template);
    }

    private string[] Args(string line)
    {
      // Empty entries are dropped, so the empty InlineData line yields no arguments at all.
      return line.Replace("{t}", _template).Replace("{o}", _outdir)
        .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Each case leaves out one required parameter and expects the first one missing by the
    /// parser's order. An empty line reports c, and Local mode without -i reports i. In Remote mode
    /// the missing -wd is reported as w, and in Archive mode the missing -s as s.
    /// </summary>
    [Theory]
    [InlineData("", "c")]
    [InlineData("-c:Local", "i")]
    [InlineData("-c:Remote -i:X -h:srv -u:ExclusiveClass -wd:pw", "p")]
    [InlineData("-c:Remote -i:X -p:5000 -h:srv -wd:pw", "u")]
    [InlineData("-c:Remote -i:X -p:5000 -u:SharedClass -wd:pw", "h")]
    [InlineData("-c:Remote -i:X -p:5000 -u:SharedClass -h:srv", "w")]
    [InlineData("-c:Archive -i:X -u:sa -h:srv -wd:pw", "s")]
    [InlineData("-c:Archive -i:X -s:PC1 -h:srv -wd:pw", "u")]
    public void MissingIndispensableParameterIsReported(string line, string param)
    {
      var property = new Property();
      Assert.False(property.ParseArgument(Args(line)));
      Assert.Equal(string.Format(Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param), property.LastErrorMessage);
    }

    /// <summary>
    /// Each case carries one bad value, reported with the parameter name and the value as typed.
    /// Examples are port 70000, user class Guest, a -w that is not an encrypted string, timeout -1,
    /// a template that does not exist, unreadable dates, a missing output folder, non-numeric
    /// sampling or disk id, and cpuid and networkid both 7, which is reported against networkid.
    /// </summary>
    [Theory]
    [InlineData("-c:Foo -i:X", "c", "Foo")]
    [InlineData("-c:Remote -i:X -p:70000 -u:ExclusiveClass -h:srv -wd:pw", "p", "70000")]
    [InlineData("-c:Remote -i:X -p:5000 -u:Guest -h:srv -wd:pw", "u", "Guest")]
    [InlineData("-c:Remote -i:X -p:5000 -u:ExclusiveClass -h:srv -w:notencrypted", "w", "notencrypted")]
    [InlineData("-c:Archive -i:X -s:PC1 -u:sa -ct:-1 -h:srv -wd:pw -template:{t}", "ct", "-1")]
    [InlineData("-c:Local -i:X -template:/no/such/template.xml", "template", "/no/such/template.xml")]
    [InlineData("-c:Local -i:X -template:{t} -begin:2024-1m", "begin", "2024-1m")]
    [InlineData("-c:Local -i:X -template:{t} -end:20241301", "end", "20241301")]
    [InlineData("-c:Local -i:X -template:{t} -outdir:/no/such/dir", "outdir", "/no/such/dir")]
    [InlineData("-c:Local -i:X -template:{t} -outdir:{o} -sampling:x", "sampling", "x")]
    [InlineData("-c:Local -i:X -template:{t} -outdir:{o} -diskid:abc", "diskid", "abc")]
    [InlineData("-c:Local -i:X -template:{t} -outdir:{o} -cpuid:7 -networkid:7", "networkid", "7")]
    public void InvalidValueIsReported(string line, string param, string value)
    {
      var property = new Property();
      Assert.False(property.ParseArgument(Args(line)));
      Assert.Equal(string.Format(Resources.ERROR_INVALID_PARAM, "", param, value), property.LastErrorMessage);
    }

    [Fact]
    public void ValidCommandLinesAreAccepted()
    {
      // Local mode needs only the instance, template and output folder, and without -sampling the
      // interval stays -1.
      var local = new Property();
      Assert.True(local.ParseArgument(Args("-c:Local -i:VC01 -template:{t} -outdir:{o}")), local.LastErrorMessage);
      Assert.Equal(Property.ConnectionType.CM_LOCAL_HELPER, local.ConnectionMode);
      Assert.Equal("VC01", local.BomInstanceId);
      Assert.Equal(-1, local.SamplingInterval);

      var remote = new Property();
      Assert.True(remote.ParseArgument(Args("-c:Remote -i:VC01 -h:srv -p:5000 -u:SpecialClass -wd:pw -template:{t} -outdir:{o}")), remote.LastErrorMessage);
      Assert.Equal(Property.ConnectionType.CM_REMOTE_HELPER, remote.ConnectionMode);
      Assert.Equal(5000, remote.HelperPort);
      // -u:SpecialClass gives UserMode 2, and -wd supplies the password as plain text.
      Assert.Equal(2, remote.UserMode);
      Assert.Equal("pw", remote.PasswordPlain);

      string crypt;
      // -w takes a password already encrypted by ArchiveDb.EncryptString. Property keeps that form
      // in Password and the decrypted text in PasswordPlain.
      Assert.True(BomVmCommon.ArchiveDb.EncryptString("pw", out crypt));
      var encrypted = new Property();
      Assert.True(encrypted.ParseArgument(Args("-c:Remote -i:VC01 -h:srv -p:5000 -u:SharedClass -w:" + crypt + " -template:{t} -outdir:{o}")), encrypted.LastErrorMessage);
      Assert.Equal(crypt, encrypted.Password);
      Assert.Equal("pw", encrypted.PasswordPlain);

      var archive = new Property();
      Assert.True(archive.ParseArgument(Args("-c:Archive -i:VC01 -s:PC1 -u:sa -ct:30 -h:srv -wd:pw -template:{t} -outdir:{o}")), archive.LastErrorMessage);
      Assert.Equal(Property.ConnectionType.CM_ARCHIVE_SERVER, archive.ConnectionMode);
      Assert.Equal(30, archive.SqlCommandTimeout);
      // In Archive mode -u gives an account such as sa, and UserMode stays -1.
      Assert.Equal(-1, archive.UserMode);
    }
  }
}
