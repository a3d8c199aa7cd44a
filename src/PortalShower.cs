/*
 * Moves this object horizontally to each predicted portal position and opens every VisualPortal
 * beneath it, including inactive ones, which are collected on enable and reused once found.
 */
using UnityEngine;

public class PortalShower : MonoBehaviour
{
    private VisualPortal[] _children;

    void OnEnable()
    {
        FetchChildren();
        BallHitPredictor.OnPredictBallHitPortal += ShowPortals;
    }

    void OnDisable()
    {
        BallHitPredictor.OnPredictBallHitPortal -= ShowPortals;
    }



    public void ShowPortals(float positionX)
    {
        // A prediction at the current x does nothing, so repeated predictions for the same spot do
        // not reopen the portals.
        if (Mathf.Approximately(transform.position.x, positionX))
        {
            return;
        }
        transform.position = new Vector2(positionX, transform.position.y);
        OpenChildPortals();
    }

    void OpenChildPortals()
    {
            foreach (var child in _children)
        {
            child.OpenPortal();
        }

    }

    void FetchChildren()
    {
        if (_children != null && _children.Length > 0)
        {
            return;
        }
        _children = transform.GetComponentsInChildren<VisualPortal>(true);
    }
}
