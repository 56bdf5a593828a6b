/*
 * Implements a string-backed set of font and element-style names that behaves like an enum. Each
 * static instance wraps one name, and only the private constructor and GetType create instances.
 * Equality and hashing compare the name alone, so a value parsed from text matches the predefined
 * instance with the same spelling. Nothing here interprets the names; they are only identifiers.
 * Flash and None are internal, while every other instance is public.
 */
#region

using System;

#endregion

namespace Rendalor.SDK.Enum
{
[Serializable]
public class Font
{
    #region Static Fields
    /// <summary>
    /// Static readonly fields are initialised in textual order, but none depends on another, so
    /// their order here does not matter.
    /// </summary>
    public static readonly Font Battery = new Font("Battery");
    public static readonly Font Code128 = new Font("Code128");
    public static readonly Font Code128D = new Font("Code128D");
    public static readonly Font Code128Ext = new Font("Code128Ext");
    public static readonly Font Code39 = new Font("Code39");
    public static readonly Font Code39D = new Font("Code39D");
    public static readonly Font Code39Ext = new Font("Code39Ext");
    public static readonly Font EAN13 = new Font("EAN13");
    public static readonly Font EAN13D = new Font("EAN13D");
    public static readonly Font EAN13Ext = new Font("EAN13Ext");
    public static readonly Font EAN8 = new Font("EAN8");
    public static readonly Font EAN8D = new Font("EAN8D");
    public static readonly Font EAN8Ext = new Font("EAN8Ext");
    public static readonly Font Hline = new Font("Hline");
    public static readonly Font Image = new Font("Image");
    public static readonly Font Logo = new Font("Logo");
    public static readonly Font Vline = new Font("Vline");
    public static readonly Font f12px = new Font("f12px");
    public static readonly Font f16px = new Font("f16px");
    public static readonly Font f24px = new Font("f24px");
    public static readonly Font f32px = new Font("f32px");
    public static readonly Font f7px = new Font("f7px");
    public static readonly Font p132px = new Font("p132px");
    public static readonly Font p168px = new Font("p168px");
    public static readonly Font p24px = new Font("p24px");
    public static readonly Font p28px = new Font("p28px");
    public static readonly Font p32px = new Font("p32px");
    public static readonly Font p36px = new Font("p36px");
    public static readonly Font p40px = new Font("p40px");
    public static readonly Font p48px = new Font("p48px");
    public static readonly Font p56px = new Font("p56px");
    public static readonly Font p63px = new Font("p63px");
    public static readonly Font p64px = new Font("p64px");
    public static readonly Font q21px = new Font("q21px");
    public static readonly Font q25px = new Font("q25px");
    public static readonly Font q29px = new Font("q29px");
    public static readonly Font q33px = new Font("q33px");
    public static readonly Font q37px = new Font("q37px");
    public static readonly Font q41px = new Font("q41px");
    public static readonly Font q45px = new Font("q45px");
    public static readonly Font q49px = new Font("q49px");
    public static readonly Font q53px = new Font("q53px");
    public static readonly Font q57px = new Font("q57px");
    public static readonly Font q61px = new Font("q61px");
    public static readonly Font u12px = new Font("u12px");
    public static readonly Font u16px = new Font("u16px");
    public static readonly Font u24px = new Font("u24px");

    public static readonly Font u32px = new Font("u32px");

    public static readonly Font u7px = new Font("u7px");
    #endregion

    #region Constructors
    /// <summary>
    /// Private, so outside code can obtain a Font only through the static fields or GetType.
    /// </summary>
    private Font(string feildType)
    {
        _font = feildType;
    }
    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// 从字符串转一个字体对象 
    /// </summary>
    /// <param name="fontsize"></param>
    /// <returns></returns>
    public static Font GetType(string fontsize)
    {
        // Every call allocates a new object. GetType("f16px").Equals(Font.f16px) is true, but ==
        // compares references because it is not overloaded, so that comparison is false.
        return new Font(fontsize);
    }

    #endregion

    #region Methods

    public override bool Equals(Object obj)
    {
        if (obj == null) return false;
        var other = obj as Font;
        // Ordinal and case-sensitive: "F16px" does not equal f16px, and two fonts with null names
        // do equal each other.
        return other != null && _font == other._font;
    }

    public override int GetHashCode()
    {
        // Hashes a null name to 0, matching Equals, so Font values work as dictionary keys even
        // when built from null.
        return _font == null ? 0 : _font.GetHashCode();
    }

    public override string ToString()
    {
        // Returns the stored name unchanged, which is null for a Font created with GetType(null).
        return _font;
    }

    #endregion

    private readonly string _font;

    #region  Fields
    /// <summary>
    /// Hidden from SDK users, but GetType("Flash") or GetType("None") still produces equal values.
    /// </summary>
    internal static readonly Font Flash = new Font("Flash");
    internal static readonly Font None = new Font("None");
    #endregion

    #region  Methods

    /// <summary>
    /// Same comparison as Equals(object), but reachable only from Font or a derived type.
    /// </summary>
    protected bool Equals(Font other)
    {
        return string.Equals(_font, other._font);
    } 
    #endregion
}
}
