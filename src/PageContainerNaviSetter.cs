/*
 * Updates the left and right page buttons from PageContainer's page events. At either end it
 * switches the button to its off sprite or hides it. In LateUpdate it nudges the usable buttons
 * outward every other half second when animateNaviButton is on. One handler serves both
 * onChangePage and onFinishChangePage, and the latter passes raw list indexes and counts.
 */
using UnityEngine;

/// <summary>
/// Page container navi setter.
/// ページの端でページ送りボタンを消す
/// ページの位置を直接指定するのは うとまし
/// どっちかというとスクロールを指定するべき。
/// 先に onFinish か becameInvisible、becameVisable　のチェックをしていないと、
/// 初期化したのち一フレームぶん、Widget同士の距離が近づいて
/// 初期化が終わったあとに、ページが離れるのでページを二枚飛ばししてしまうので、
/// インスペクタでページコンテナナビセッターを後に配置してください。
/// </summary>
[RequireComponent(typeof(UIScrollBar))]
public class PageContainerNaviSetter : Beltelio.Scene.BaseScript
{
    [SerializeField]
    PageContainer pageContainer;

    [SerializeField]
    UISprite leftButton;

    [SerializeField]
    UISprite rightButton;


    //暫定的にスプライト名で制御
    [SerializeField]
    string onLeftSprite;
    [SerializeField]
    string onRightSprite;


    [SerializeField]
    string offLeftSprite;
    [SerializeField]
    string offRightSprite;

    [SerializeField]
    bool disableRightButtonAtOff = false;
    [SerializeField]
    bool disableLeftButtonAtOff = false;

    [SerializeField]
    bool animateNaviButton = false;

    bool animateLeftButton = false;
    bool animateRightButton = false;

    public override void Awake()
    {
        base.Awake();
        pageContainer.onChangePage += OnChangePage;
        pageContainer.onFinishChangePage += OnChangePage;
        animateLeftButton = false;
        animateRightButton = false;
    }
    
    /// <summary>
    /// Each call starts with both buttons on and animated, then turns off the side at an end.
    /// </summary>
    public void OnChangePage(int currentPageIndex, int totalPageCount)
	{
        leftButton.spriteName  = onLeftSprite;
        rightButton.spriteName = onRightSprite;

        leftButton.cachedGameObject.SetActive(true);
        rightButton.cachedGameObject.SetActive(true);
        animateLeftButton = true;
        animateRightButton = true;
        
        //左に行けないとき
		if(currentPageIndex == 0)
		{
            if (disableLeftButtonAtOff)
            {
                leftButton.cachedGameObject.SetActive(false);
            }
            else
            {
                leftButton.spriteName = offLeftSprite;
            }

            animateLeftButton = false;

            //１ページしかない場合アクティブだが、アニメーションさせない
            if(totalPageCount == 1){
                animateRightButton = false;
            }
        }
        // This isn't an else-if, so with a single page both checks run and both buttons end up off
        // and still.
        if (currentPageIndex == totalPageCount - 1)
        {
            if (disableRightButtonAtOff)
            {
                rightButton.cachedGameObject.SetActive(false);
            }
            else
            {
                rightButton.spriteName = offRightSprite;
            }

            if (totalPageCount == 1)
            {
                animateLeftButton = false;
            }
            animateRightButton = false;
        }

	}

    void LateUpdate()
    {
        if (!animateNaviButton)
        {
            return;
        }

        // Doubling Time.time and truncating alternates parity every half second. From 0 to 0.5 s
        // both buttons sit at zero; from 0.5 to 1 s the animated ones move 6 units outward.
        if ((int)(Time.time * 2) % 2 == 0)
        {
            // Both buttons are reset together, so a button that stopped animating while offset
            // still returns to zero.
            leftButton.transform.localPosition  = Vector3.zero;
            rightButton.transform.localPosition = Vector3.zero;
        }
        else
        {

            if(animateLeftButton){
                leftButton.transform.localPosition  = new Vector3(-6, 0);
            }

            if (animateRightButton)
            {
                rightButton.transform.localPosition = new Vector3(6, 0);
            }
        }

    }
}
