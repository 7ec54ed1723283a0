using System;

/// <summary>
/// 输入过滤：去掉输入中的HTML标记
/// </summary>
public class InputFilter
{
    public static string replace(string text)
    {
        return text.Replace("<", "&lt;").Replace(">", "&gt;");
    }
}
