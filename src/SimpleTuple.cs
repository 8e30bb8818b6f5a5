/*
 * Provides immutable pairs, triples and quadruples of typed values. The static SimpleTuple.Create
 * overloads infer type arguments from the items, so callers need not spell them out. Each generic
 * class stores its items in readonly fields set once by its constructor and exposes them through
 * get-only ItemN properties.
 */
using UnityEngine;

/// <summary>
/// SimpleTuple.
/// </summary>
public static class SimpleTuple {
    /// <summary>
    /// E.g. SimpleTuple.Create(1, "a") yields a SimpleTuple&lt;int, string&gt;.
    /// </summary>
    public static SimpleTuple<T1,T2> Create<T1,T2>(T1 _item1,T2 _item2){
        return new SimpleTuple<T1, T2>(_item1, _item2);
    }

    public static SimpleTuple<T1,T2,T3> Create<T1,T2,T3>(T1 _item1,T2 _item2,T3 _item3){
        return new SimpleTuple<T1, T2, T3>(_item1, _item2, _item3);
    }

    public static SimpleTuple<T1, T2, T3, T4> Create<T1, T2, T3,T4>(T1 _item1, T2 _item2, T3 _item3, T4 _item4)
    {
        return new SimpleTuple<T1, T2, T3, T4>(_item1, _item2, _item3, _item4);
    }
}

/// <summary>
/// SimpleTuple 2.
/// </summary>
public class SimpleTuple<T1,T2>{
    /// <summary>
    /// Readonly fixes which value or reference is held; an object it refers to can still change.
    /// </summary>
    readonly T1 item1;
    readonly T2 item2;

    /// <summary>
    /// Equals and GetHashCode are not overridden, so two tuples with equal items compare unequal
    /// unless they are the same instance.
    /// </summary>
    public SimpleTuple(T1 _item1, T2 _item2){
        this.item1 = _item1;
        this.item2 = _item2;
    }
    
    public T1 Item1{ get{ return item1; } }
    public T2 Item2{ get{ return item2; } }
}

/// <summary>
/// SimpleTuple 3.
/// </summary>
public class SimpleTuple<T1,T2,T3>{
    readonly T1 item1;
    readonly T2 item2;
    readonly T3 item3;

    public SimpleTuple(T1 _item1, T2 _item2,T3 _item3){
        this.item1 = _item1;
        this.item2 = _item2;
        this.item3 = _item3;
    }

    public T1 Item1{ get{ return item1; } }
    public T2 Item2{ get{ return item2; } }
    public T3 Item3{ get{ return item3; } }

}

/// <summary>
/// SimpleTuple 4.
/// </summary>
public class SimpleTuple<T1, T2, T3, T4>{
    readonly T1 item1;
    readonly T2 item2;
    readonly T3 item3;
    readonly T4 item4;

    public SimpleTuple(T1 _item1, T2 _item2, T3 _item3, T4 _item4)
    {
        this.item1 = _item1;
        this.item2 = _item2;
        this.item3 = _item3;
        this.item4 = _item4;
    }

    public T1 Item1{ get{ return item1; } }
    public T2 Item2{ get{ return item2; } }
    public T3 Item3{ get{ return item3; } }
    public T4 Item4{ get{ return item4; } }

}
