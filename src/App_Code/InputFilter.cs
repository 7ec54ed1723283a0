/*
 * Replaces each < with &lt; and each > with &gt;, leaving other characters unchanged.
 */
using System;

/// <summary>
/// 输入过滤：把输入中的HTML标记转成实体
/// </summary>
public class InputFilter
{
    public static string replace(string text)
    {
        return text.Replace("<", "&lt;").Replace(">", "&gt;");
    }
}
