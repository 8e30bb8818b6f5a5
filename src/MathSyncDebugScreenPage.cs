/*
 * A debug inspector page that draws pseudo-random coordinates from a chosen integer seed. It
 * prints the double Atan2 from System.Math, the float Atan2 from Mathf, and NikuMath's
 * GetPoint2Ang and GetPoint2AngF. Each value appears in round-trip form and as raw bytes in hex.
 * The text is exposed through configText. The IMGUI buttons step the seed by one, or jump to a
 * seed derived from the current one, and rebuild the text each time.
 */
using UnityEngine;
using System;

public class MathSyncDebugScreenPage : NikuDataInspector
{
    const float MIN_RANGE = -10000f;
    const float MAX_RANGE = 10000f;

    string result;
    /// <summary>
    /// Only the buttons change this field; UpdateResult works on a local copy.
    /// </summary>
    int seed = 0;

    public void OnNextSeed()
    {
        seed++;
        UpdateResult();
    }
    public void OnPrevSeed()
    {
        seed--;
        UpdateResult();
    }
    public void OnRandomSeed()
    {
        seed = NextRandomSeed(seed);
        UpdateResult();
    }
    int NextRandomSeed(int seed)
    {
        // This overwrites the global Random state. The derived seed depends only on the input, so
        // the same seed always gives the same next seed.
        UnityEngine.Random.seed = seed;
        return UnityEngine.Random.Range(int.MinValue, int.MaxValue);
    }

    public void UpdateResult()
    {
        // The local copy lets the chain of derived seeds advance without changing the page's seed.
        int seed = this.seed;

        UnityEngine.Random.seed = seed;

        result = String.Empty;

        double dbX = UnityEngine.Random.Range(MIN_RANGE, MAX_RANGE);
        // Each draw reseeds from the next derived seed, so X, Y, dx and dy come from four chained
        // seeds.
        UnityEngine.Random.seed = seed = NextRandomSeed(seed);
        double dbY = UnityEngine.Random.Range(MIN_RANGE, MAX_RANGE);
        double dbRes = Math.Atan2(dbX, dbY);

        // BitConverter prints the bytes in machine order as dash-separated hex, and R is the
        // round-trip format, so differences at the bit level show even where the decimals look
        // alike.
        string dbXHex = System.BitConverter.ToString(System.BitConverter.GetBytes(dbX));
        string dbYHex = System.BitConverter.ToString(System.BitConverter.GetBytes(dbY));
        string dbResHex = System.BitConverter.ToString(System.BitConverter.GetBytes(dbRes));
        string fmt_d = "\n[FF0000]{0}[-]\n[EF2C3F]X\n:{1}\n:{2}[-]\n[5AEC4F]Y\n:{3}\n:{4}[-]\n[FEDC9F]Res\n:{5}\n:{6}[-]\n";
        result = string.Format(fmt_d, "Math.Atan2", dbXHex, dbX.ToString("R"), dbYHex, dbY.ToString("R"), dbResHex, dbRes.ToString("R"));

        // Random.Range returns a float here, so dbX and dbY are widened floats and these casts
        // give back the same values exactly.
        float fX = (float)dbX;
        float fY = (float)dbY;
        float fRes = Mathf.Atan2(fX, fY);

        string fXHex = System.BitConverter.ToString(System.BitConverter.GetBytes(fX));
        string fYHex = System.BitConverter.ToString(System.BitConverter.GetBytes(fY));
        string fResHex = System.BitConverter.ToString(System.BitConverter.GetBytes(fRes));
        result += string.Format(fmt_d, "Mathf.Atan2", fXHex, fX.ToString("R"), fYHex, fY.ToString("R"), fResHex, fRes.ToString("R"));

        UnityEngine.Random.seed = seed = NextRandomSeed(seed);
        float dx = UnityEngine.Random.Range(MIN_RANGE, MAX_RANGE);
        UnityEngine.Random.seed = seed = NextRandomSeed(seed);
        float dy = UnityEngine.Random.Range(MIN_RANGE, MAX_RANGE);

        string dx_hex = System.BitConverter.ToString(System.BitConverter.GetBytes(dx));
        string dy_hex = System.BitConverter.ToString(System.BitConverter.GetBytes(dy));
        // PointA pairs X with dx, and PointB pairs Y with dy.
        Vector2 pointA = new Vector2(fX, dx);
        Vector2 pointB = new Vector2(fY, dy);

        NikuMath.IsSyncSeed = true;
        // NikuMath is switched to its sync-seed mode and seeded with the page seed before the two
        // angle calls.
        NikuMath.InitSeed(this.seed, this.seed);

        double dblPoint2ang = NikuMath.GetPoint2Ang(pointA, pointB);

        string dbl_point2ang_hex = System.BitConverter.ToString(System.BitConverter.GetBytes(dblPoint2ang));
        float fltPoint2ang = NikuMath.GetPoint2AngF(pointA, pointB);
        string flt_point2ang_hex = System.BitConverter.ToString(System.BitConverter.GetBytes(fltPoint2ang));
        result += string.Format( "\n[FF0F11]Point2Ang[-]\n[EF2C3F]PointA\n:{0}, {1}\n: {2}, {3}"
                                     + "[-]\n[5AEC4F]PointB\n:{4}, {5}\n: {6}, {7}"
                                     + "[-]\n[FEDC9F]ResultDouble\n: {8} \n: {9}"
                                     + "[-]\n[5AEC4F]ResultFloat\n: {10} \n: {11}[-]\n"
                                 , fXHex, dx_hex, fX.ToString("R"), dx.ToString("R")
                                 , fYHex, dy_hex, fY.ToString("R"), dy.ToString("R")
                                 , dbl_point2ang_hex, dblPoint2ang.ToString("R"),flt_point2ang_hex, fltPoint2ang.ToString("R"));
    }

    public override string title
    {
        get { return "Math Sync"; }
    }

    public override string configText
    {
        get { return result; }
    }
    public override bool hasGUI
    {
        get { return true; }
    }
    public override void OnGUI()
    {
        base.OnGUI();
        GUILayout.BeginHorizontal();
        // Each button is at least a sixth of the screen width and a fifteenth of the screen
        // height.
        if(GUILayout.Button("Random Seed", GUILayout.MinWidth(Screen.width / 6), GUILayout.MinHeight(Screen.height / 15)))
        {
            OnRandomSeed();
        }
        if (GUILayout.Button("Next Seed", GUILayout.MinWidth(Screen.width / 6), GUILayout.MinHeight(Screen.height / 15)))
        {
            OnNextSeed();
        }
        if (GUILayout.Button("Prev Seed", GUILayout.MinWidth(Screen.width / 6), GUILayout.MinHeight(Screen.height / 15)))
        {
            OnPrevSeed();
        }
        GUILayout.EndHorizontal();
    }
}
