/*
 * Adds a HasFlag extension for any Enum that checks whether every bit of flag is also set in the
 * value.
 */
using System;

/// <summary>
/// コード中のフラグ判定を、以下のように記述できるようになります。
/// 
/// Enum value;
/// if( value.HasFlag( MyFlag.A ) ) { ... }
/// </summary>
public static class EnumExtensions
{
    public static bool HasFlag(this Enum self, Enum flag)
    {
        // Both values must have the same enum type; otherwise it throws ArgumentException.
        if (self.GetType() != flag.GetType())
            throw new ArgumentException("flag の型が、現在のインスタンスの型と異なっています。");

        var a = Convert.ToUInt64(self);
        var b = Convert.ToUInt64(flag);

        // A zero flag always passes, because (a & 0) == 0.
        return (a & b) == b;
    }
}
