/*
 * Gives the FK Buster attack its data and a small generic wrapper for spawned effects. Each
 * SkillEffect instantiates a prefab under a parent, adopts the parent's layer, caches component T
 * and starts inactive. Its transform accessors and Destroy do nothing when no object was created.
 * Initialize sets the facing sign, finds the top layer and builds the background and the two bun
 * effects.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class FKBusterInfo : SpAttackVar1vs1 {
        public class SkillEffect<T> {
            public GameObject obj;
            public T script;

            /// <summary>
            /// The prefab is chosen in this order: an "other" effect by name and number, then by
            /// name alone when otherNum is null, then the default skill effect. Without a usable
            /// otherName, isOther is ignored.
            /// </summary>
            public SkillEffect(GameObject parent, bool isOther = false, string otherName = null, string otherNum = null) {
                GameObject effResource;

                if (isOther && otherName != null) {
                    if (otherNum != null)
                        effResource = Instance._GetSpOtherEffectPrefab(otherName, otherNum);
                    else
                        effResource = Instance._GetSpOtherEffectPrefabByNameOnly(otherName);
                }
                else {
                    effResource = Instance._GetSkillEffect();
                }

                // If no prefab is found or Instantiate yields null, obj stays null and script
                // keeps its default. Every accessor below copes with that.
                if (effResource == null)
                    return;

                if ((obj = Instantiate(effResource, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
                    return;

                NGUITools.SetLayer(obj, parent.layer);
                obj.transform.parent = parent.transform;
                obj.transform.Identify();

                script = obj.GetComponent<T>();
                // The object is left inactive, so a caller must activate it before it shows.
                obj.SetActive(false);
            }

            public Vector3 localPosition {
                get { return obj != null ? obj.transform.localPosition : Vector3.zero; }
                set {
                    if (obj != null)
                        obj.transform.localPosition = value;
                }
            }

            public Quaternion localRotation {
                get { return obj != null ? obj.transform.localRotation : Quaternion.identity; }
                set {
                    if (obj != null)
                        obj.transform.localRotation = value;
                }
            }

            public Vector3 localScale {
                // With no object this returns zero scale rather than Vector3.one.
                get { return obj != null ? obj.transform.localScale : Vector3.zero; }
                set {
                    if (obj != null)
                        obj.transform.localScale = value;
                }
            }

            /// <summary>
            /// Clears both references, so a second call does nothing.
            /// </summary>
            public void Destroy() {
                if (obj != null) {
                    script = default(T);
                    NGUITools.Destroy(obj);
                    obj = null;
                }
            }
        }

        public Transform topLayer;
        public bool isWeakPoint;
        public int skillDmg;

        public SkillEffect<FKBuster_BGChange> Background;
        public SkillEffect<FKBurgerBunObject> TopBun;
        public SkillEffect<FKBurgerBunObject> BottomBun;

        public int DirectionModifier = 1;

        public FKBusterInfo() {
        }

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);
            
            // +1 when the receiver's starting x is at or right of the attacker's, otherwise -1.
            // For example, receiver -100 and attacker 200 give -300, which yields -1.
            DirectionModifier = rcvInitialPos.x - atkInitialPos.x >= 0.0f ? 1 : -1;

            topLayer = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");

            Background = new SkillEffect<FKBuster_BGChange>(topLayer.gameObject);

            // The buns are parented to the parent of the attacker's ball, not to topLayer. With
            // otherNum left null, each is loaded by name only.
            GameObject skillobj = atkBall.transform.parent.gameObject;
            
            TopBun = new SkillEffect<FKBurgerBunObject>(skillobj, true, "TopBun");
            BottomBun = new SkillEffect<FKBurgerBunObject>(skillobj, true, "BottomBun");
        }
    }
}
