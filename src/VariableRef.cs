/*
 * Wraps a getter and setter pair so a value stored elsewhere can be read and written through
 * Value.
 */
using System;

/// <summary>
/// インナークラスのメンバのプロパティにそのプロパティを操作できるプロパティを生成するために使用する
/// </summary>
/// <typeparam name="T"></typeparam>
public class VariableRef<T>
{
    private Func<T> getter;
    private Action<T> setter;

    public VariableRef(Func<T> getter, Action<T> setter)
    {
        this.getter = getter;
        this.setter = setter;
    }

    public T Value
    {
        get { return getter(); }
        set { setter(value); }
    }
}
