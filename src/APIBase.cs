/// <summary>
/// API処理の基底クラス
/// </summary>
public abstract class APIBase
{
    /// <summary>
    /// This base class saves nothing, and LoadData always reports false.
    /// </summary>
    protected APIBase()
    {
    }

    public virtual void Initialize()
    {
    }

    public virtual void Release()
    {
    }

    public void SaveData<TYPE>(string name, ref TYPE data)
    {
    }

    public bool LoadData<TYPE>(string name, ref TYPE data)
    {
        return false;
    }
}
