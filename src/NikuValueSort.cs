/*
 * Pairs a ball ID with a float value and orders instances by ValueF alone, so an ascending sort
 * puts lower values first.
 */
using System;

public class NikuValueSort : IComparable
{
    public NikuValueSort()
    {

    }

    public NikuValueSort(int ballId, float valueF)
    {
        BallID = ballId;
        ValueF = valueF;
    }


    public int BallID { get; set; }
    public float ValueF { get; set; }

    #region IComparable メンバー

    public int CompareTo(object obj)
    {
        // Null sorts before every instance, and a different runtime type throws ArgumentException.
        if (obj == null) return 1;      // 比較対象がnullの場合は、自分のほうが大きいので1を返す

        // 違う型の場合は比較を行わない(エラー)
        if (GetType() != obj.GetType())
        {
            throw new ArgumentException("別の型とは比較できません。", "obj");
        }
        else
        {
            return (this.ValueF.CompareTo(((NikuValueSort)obj).ValueF));
        }
    }
    #endregion

}
