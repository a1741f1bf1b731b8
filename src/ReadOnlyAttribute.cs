using System;

/// <summary>
/// Marks a table row class with the table it is read from, e.g. [ReadOnly("文件", @"RankAwardData.csv")].
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ReadOnlyAttribute : Attribute
{
    public string Kind { get; private set; }
    public string Path { get; private set; }

    public ReadOnlyAttribute(string kind, string path)
    {
        Kind = kind;
        Path = path;
    }
}
