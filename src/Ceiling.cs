/*
 * Spawns an active copy of ForceFieldObj each time an object tagged "ball" collides with this
 * ceiling.
 */
using JetBrains.Annotations;
using UnityEngine;
 
public class Ceiling : MonoBehaviour {
    public GameObject ForceFieldObj;
    
    void Start () {
                         
    }
          
    // Update is called once per frame
    void Update () {
                         
    }
         
    [UsedImplicitly]
    private void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag != "ball") {
            return;
        }
        // The copy starts at ForceFieldObj's own position, so only x is moved. A ball at x 30 puts
        // it at 7.81 with y unchanged.
        var forceField = Instantiate(ForceFieldObj);
        forceField.SetActive(true);
        forceField.transform.position = new Vector2(coll.gameObject.transform.position.x - 22.19f, forceField.transform.position.y);
    }
}
