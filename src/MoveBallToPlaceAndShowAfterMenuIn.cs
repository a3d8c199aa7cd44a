/*
 * Waits for two menu signals, then shrinks its parent by the factor from the canvas shrink, moves
 * the parent so this object sits at Target's screen position, shrinks and moves the followers, and
 * starts the animator.
 */
using UnityEngine;

public class MoveBallToPlaceAndShowAfterMenuIn : MonoBehaviour {

    public RectTransform Target;
    public Camera PlayerCam;
    public Animator Animator;
    public GameObject[] Followers;

    public GameObject Menu;
    public bool IsAfterBanner;

    private int _callCount;
    private float _shrinkFactor;

    void OnEnable()
    {
        if (IsAfterBanner) PushAboveBanner.OnPushedAboveBanner += MoveToTarget;
        Menu.GetComponent<ShrinkCanvasUntilFullyVisible>().OnInstanceCanvasShrinkDone += MoveToTarget;
        Menu.GetComponent<MenuInAnimationDone>().OnInstanceDone += MoveToTarget;
    }

    void OnDisable()
    {
        if (IsAfterBanner) PushAboveBanner.OnPushedAboveBanner -= MoveToTarget;
        if (Menu == null) return;
        Menu.GetComponent<ShrinkCanvasUntilFullyVisible>().OnInstanceCanvasShrinkDone -= MoveToTarget;
        Menu.GetComponent<MenuInAnimationDone>().OnInstanceDone -= MoveToTarget;
    }

    private void MoveToTarget()
    {
        _callCount += 1;
        // The first signal only counts, and every call from the second on runs the move. Without a
        // banner, the shrink-done and menu-done signals make two; with IsAfterBanner, the shrink
        // only stores the factor and the banner push counts instead.
        if (_callCount < 2) return;

        //  shrink
        var oldZ = transform.parent.localScale.z;
        transform.parent.localScale *= _shrinkFactor;
        // Only x and y shrink: a scale of (1,1,1) with factor 0.8 becomes (0.8,0.8,1).
        transform.parent.localScale = new Vector3(transform.parent.localScale.x, transform.parent.localScale.y, oldZ);

        //  move to target
        var oldZPos = transform.parent.position.z;
        var offset = transform.parent.position - transform.position;
        var targetPos = PlayerCam.ScreenToWorldPoint(Target.position);
        // Adding the child-to-parent offset places this object, not the parent, at the target.
        var newPos = targetPos + offset;
        newPos.z = oldZPos;
        transform.parent.position = newPos;

        //  shrink others and move others
        foreach (var follower in Followers)
        {
            follower.transform.localScale *= _shrinkFactor;
            var zpos = follower.transform.position.z;
            follower.transform.position = new Vector3(transform.position.x, transform.position.y, zpos);
        }
        

        //  enable animation after done
        Animator.enabled = true;
    }

    private void MoveToTarget(float shrinkFactor)
    {
        _shrinkFactor = shrinkFactor;
        if (IsAfterBanner) return;
        MoveToTarget();
    }
}
