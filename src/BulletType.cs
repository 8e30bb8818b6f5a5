
/// <summary>
/// The bullets a remote-control charge holds, in the order RemoteControlCapEffect's indexer and the
/// battle's bullet ids count them.
/// </summary>
public enum BulletType
{
    Main = 0,
    Sub1 = 1,
    Sub2 = 2,
}
