/*
 * Shop group scene whose top page is ShopMenuPageScene.
 */
using System;

public class ShopGroupScene : GroupSceneRoot
{
    public override Type topPageSceneType
    {
        get { return typeof (ShopMenuPageScene); }
    }
}
