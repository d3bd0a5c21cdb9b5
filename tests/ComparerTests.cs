/*
 * Checks that FileNameComparer sorts digit runs by numeric value, so file2 comes before file10,
 * which plain string order would reverse.
 */
using System.IO;
using CommonUIManaged.Engine;
using Xunit;

public class ComparerTests
{
    [Fact]
    public void FileNameComparerComparesDigitRunsAsNumbers()
    {
        var files = new[] { new FileInfo("file10.txt"), new FileInfo("file2.txt"), new FileInfo("file1.txt") };
        System.Array.Sort(files, new FileNameComparer());
        Assert.Equal(new[] { "file1.txt", "file2.txt", "file10.txt" }, System.Array.ConvertAll(files, f => f.Name));
    }
}
