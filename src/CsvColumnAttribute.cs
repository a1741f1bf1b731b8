using System;

/// <summary>
/// 配置表列映射属性
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class CsvColumnAttribute : Attribute
{
    /// <summary>
    /// 列名（为空时使用属性名）
    /// </summary>
    public string HeaderName { get; set; }

    /// <summary>
    /// 资源路径前缀
    /// </summary>
    public string PathPrefix { get; set; }

    /// <summary>
    /// 是否从Resources加载
    /// </summary>
    public bool IsResource { get; set; }
}
