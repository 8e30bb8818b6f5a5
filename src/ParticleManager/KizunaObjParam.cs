/*
 * Same layout as ExObjParam minus foot_f and the RingExObj value. It is a value struct whose
 * constructor sets all six public fields at once.
 */
namespace ParticleManager
{
    public struct KizunaObjParam
    {
        public float radious;
        public bool bound_f;
        public bool break_f;
        public int break_ct;
        public float scale;
        public bool sort_f;

        public KizunaObjParam(float _radious, bool _bound_f, bool _break_f, int _break_ct, float _scale, bool _sort_f)
        {
            radious = _radious;
            bound_f = _bound_f;
            break_f = _break_f;
            break_ct = _break_ct;
            scale = _scale;
            sort_f = _sort_f;
        }
    }
}
