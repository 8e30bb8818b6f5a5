/*
 * Runs a radar display. AddPoint maps positions into radar space and registers blips,
 * ActivateRadar fades the radar in and starts a sweeping scan that blinks each non-main blip as
 * the sweep passes its angle, and HideRadar stops all blips, fades everything out and ends the
 * scan. Points belong before ActivateRadar, which sorts them by angle once; the scan walks that
 * order with an index that is never reset.
 */
using Beltelio;
using Beltelio.Scene;
using NORVIRIX;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StealthGeneRadar : BaseScript
{
    /// <summary>
    /// Scales ring offsets to radar offsets: a point 100 units from the ring center lands 63.45
    /// units from the radar center.
    /// </summary>
    private const float ringToRadar = 0.6345f;
    private const float scanTime = 1f;

    [SerializeField]
    ColorObject      radarColor;
    [SerializeField]
    ColorObject      radarScanColor;
    [SerializeField]
    Transform        radarScan;

    [SerializeField]
    SimpleObjectPool radarPointPool;
    [SerializeField]
    StealthGeneRadarPoint mainPoint;
    List<RadarPointInfo>  radarPoints = new List<RadarPointInfo>();

    bool isScanning = false;
    public float RadarDiameter
    {
        get { return 585f; }
    }

    public Transform MainPointTr
    {
        get { return mainPoint.transform; }
    }

    public void AddPoint(Vector3 _pos, bool isMain = false)
    {
        var diff = _pos - NIKU.RING_CENTER_POS3;
        var vec = diff * ringToRadar;

        GameObject pointObj = isMain ? mainPoint.gameObject : radarPointPool.GetObject();
        var pointScript = pointObj.GetComponent<StealthGeneRadarPoint>();
        if (pointScript != null)
        {
            // Converts to a clockwise angle from the top in 0 to 360: if GetAngleZ gives 90 the
            // result is 0, 0 becomes -90 and then 90, and 180 becomes 90, then -270, then 270.
            float angle = vec.GetAngleZ() - 90f;
            if (angle > 0f) angle -= 360f;
            angle = Mathf.Abs(angle);
            pointObj.transform.localPosition = vec;
            RadarPointInfo info = new RadarPointInfo()
            {
                isMain = isMain,
                gameObject = pointObj,
                transform = pointObj.transform,
                pointObject = pointScript,
                angle = angle
            };
            pointScript.Hide();
            radarPoints.Add(info);
        }
        else
        {
            // An object without the point component is deactivated and never registered.
            pointObj.SetActive(false);
        }
    }

    public void ShowMain()
    {
        radarPoints.Where(_rp => _rp.isMain).ForEach(_rp => _rp.pointObject.MainShow());
    }

    public void HideMain()
    {
        radarPoints.Where(_rp => _rp.isMain).ForEach(_rp => {
            _rp.pointObject.ForceStop();
            _rp.pointObject.Hide();
        });
    }

    public IEnumerator ActivateRadar()
    {
        radarColor.alpha = 0f;
        radarScanColor.alpha = 0f;

        radarPoints = radarPoints
            .OrderBy(_rp => _rp.angle)
            .ToList();

        yield return ShowRadar();
        // The scan is started without waiting, so ActivateRadar finishes after the fade-in while
        // the scan keeps running.
        StartCoroutine(StartScan());
    }

    IEnumerator ShowRadar()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return Fade.FloatFade(_t =>
        {
            radarColor.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadOut);
        }, 0.3f);

    }

    IEnumerator StartScan()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        yield return Fade.FloatFade(_t =>
        {
            // Before the loop, the sweep turns from 90 to 0 degrees while its alpha rises to 1
            // over 0.25.
            float angle = NikuEase.Lerp(90f, 0f, _t, NikuEase.EASING.Linear);
            float alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.Linear);
            radarScan.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            radarScanColor.alpha = alpha;
        }, 0.25f);



        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_174);
        isScanning = true;
        int index = 0;
        float elapsed = 0f;
        while (isScanning)
        {
            // With scanTime 1, elapsed 0.25 gives -90 degrees, so a blip at angle 80 passes the
            // check below because 80 < 90, and it blinks.
            float scanProgress = elapsed / scanTime;

            float angle = NikuEase.Lerp(0f, -360f, scanProgress, NikuEase.EASING.Linear);
            radarScan.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);

            // At most one blip advances per fixed update, and once every blip has been reached,
            // later turns blink nothing.
            if (index < radarPoints.Count)
            {
                var _pi = radarPoints[index];
                if (_pi.angle < Mathf.Abs(angle))
                {
                    if(!_pi.isMain) _pi.pointObject.Blink();
                    index++;
                }
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
            elapsed += Time.deltaTime;
            // Steps elapsed back by one turn and replays the sound, so each revolution plays it
            // once; subtracting keeps the overshoot, so 1.02 becomes 0.02.
            if(elapsed > scanTime)
            {
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_174);
                elapsed -= 1f;
            }
        }
    }

    public IEnumerator HideRadar()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        radarPoints.ForEach(_rp => _rp.pointObject.ForceStop());

        yield return Fade.FloatFade(_t =>
        {
            float alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
            radarScanColor.alpha = alpha;
            radarColor.alpha = alpha;
        }, 0.5f);

        // Cleared only after the fade, so the sweep keeps turning while the radar fades out.
        isScanning = false;
    }

    internal class RadarPointInfo
    {
        public bool isMain;
        public GameObject gameObject;
        public Transform transform;
        public StealthGeneRadarPoint pointObject;
        public float angle;
    }
}
