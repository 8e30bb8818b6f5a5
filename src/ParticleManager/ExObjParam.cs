/*
 * A value struct whose constructor fills all eight public fields in one call. The fields are
 * radious, the bools bound_f, break_f, foot_f and sort_f, the int break_ct, a RingExObj.EXOBJANMID
 * value, and scale.
 */
namespace ParticleManager
{
    public struct ExObjParam
    {
        public float radious;
        public bool bound_f;
        public bool break_f;
        public int break_ct;
        public bool foot_f;
        public RingExObj.EXOBJANMID objanmid;
        public float scale;
        public bool sort_f;

        public ExObjParam(float _radious, bool _bound_f, bool _break_f, int _break_ct, bool _foot_f, RingExObj.EXOBJANMID _objanmid, float _scale, bool _sort_f)
        {
            radious = _radious;
            bound_f = _bound_f;
            break_f = _break_f;
            break_ct = _break_ct;
            foot_f = _foot_f;
            objanmid = _objanmid;
            scale = _scale;
            sort_f = _sort_f;
        }
    }
}
