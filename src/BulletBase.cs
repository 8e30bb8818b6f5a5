/*
 * Wraps a visual object tied to a bullet in BulletManager through BulletId. The transform setters
 * act on baseObject, or on this GameObject when none is assigned. SynchronizeBulletPosition starts
 * a coroutine that copies the local position into the manager on each fixed update until it is
 * stopped or the bullet is no longer active.
 */
using UnityEngine;
using System.Collections;

public class BulletBase : Beltelio.Scene.BaseScript {
    #region properties

    private GameObject BaseObject {
        get {
            // Falls back to this component's own GameObject when no base object was assigned, and
            // caches the result.
            if(baseObject == null) {
                baseObject = gameObject;
            }
            return baseObject;
        }
    }

    public int BulletId { get { return bulletId; } set { bulletId = value; } }

    #endregion // properties


    #region fields

    [SerializeField]
    private GameObject baseObject;

    private bool isSyncBulletPos;
    /// <summary>
    /// -1 until assigned. The sync methods pass it to BulletManager unchanged.
    /// </summary>
    private int bulletId = -1;

    #endregion // fields

    #region unity methods

    #endregion // unity methods


    #region public methods

    /// <summary>ベースオブジェクトのスケールを変更する</summary>
    public virtual void SetLocalScale(Vector3 scale) {
        BaseObject.transform.localScale = scale;
    }

    /// <summary>ベースオブジェクトのローカル位置を変更する</summary>
    public virtual void SetLocalPosition(Vector3 position) {
        BaseObject.transform.localPosition = position;
    }

    /// <summary>ベースオブジェクトのローカル回転を変更する</summary>
    public virtual void SetLocalRotation(Quaternion rotation) {
        BaseObject.transform.localRotation = rotation;
    }
    /// <summary>ベースオブジェクトのローカル回転を変更する</summary>
    public virtual void SetLocalRotation(Vector3 rotation) {
        SetLocalRotation(Quaternion.Euler(rotation));
    }
    /// <summary>ベースオブジェクトのローカル回転を変更する</summary>
    public virtual void SetLocalRotation(float localZRotation) {
        // Rotates about the Z axis only, by the given number of degrees.
        SetLocalRotation(Quaternion.AngleAxis(localZRotation, Vector3.forward));
    }
    
    /// <summary>基盤弾と位置を同期する</summary>
    public void SynchronizeBulletPosition() {
        // The flag stops a second call from starting a second coroutine. Nothing starts if the
        // bullet is not active.
        if(isSyncBulletPos != true && BulletManager.ChkActiveBullet(BulletId)) {
            isSyncBulletPos = true;
            StartCoroutine(_SynchronizeBulletpos());
        }
    }
    /// <summary>位置の同期を停止する</summary>
    public void StopBulletPositionSynchronization() {
        // Only clears the flag. The coroutine sees it at its next loop check and exits.
        isSyncBulletPos = false;
    }

    #endregion // public methods

    #region private methods

    /// <summary>基盤弾と位置を同期する</summary>
    private IEnumerator _SynchronizeBulletpos() {
        while(isSyncBulletPos && BulletManager.ChkActiveBullet(BulletId)) {
            // Copies the local position, not the world position, to the manager.
            BulletManager.SetBulletPos(BulletId, BaseObject.transform.localPosition);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // Cleared however the loop ends, so a later SynchronizeBulletPosition call can start
        // again.
        isSyncBulletPos = false;
    }

    #endregion // private methods
}
