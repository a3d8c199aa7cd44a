/*
 * Places one instance of each ObjectsToCreate prefab evenly around a horizontal circle of
 * RadiusSize centred on this transform, as its children. The ring is rebuilt whenever RadiusSize
 * changes at runtime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CircleInstantiator : MonoBehaviour {
    public float RadiusSize;
    public List<GameObject> ObjectsToCreate;

    private float _prevRadiusSize;
    private List<GameObject> _created;

    public void CreateObjects() {
        var orig = transform.position;
        var prev = Vector3.zero;
        var length = ObjectsToCreate.Count;
        for (var i = 0; i < length; i++) {
            var prefab = ObjectsToCreate[i];
            // The angle step is 2π divided by the count. With 4 prefabs, i 1 gives 90°, so x =
            // RadiusSize and z = 0, while i 0 sits on +z.
            var percentage = i / ((float)length);
            var fullCircle = percentage * Mathf.PI * 2;
            var x = (Mathf.Sin(fullCircle) * RadiusSize);
            var z = (Mathf.Cos(fullCircle) * RadiusSize);
            var pos = new Vector3(x, 0, z) + orig;
            var spawned = Instantiate(prefab, pos, Quaternion.identity, transform);
            _created.Add(spawned);
            // Logs the spacing between neighbours. The first object is compared with itself and
            // logs 0.
            prev = prev == Vector3.zero ? pos : prev;
            Debug.Log(Vector3.Distance(pos, prev));
            prev = pos;
        }
    }

    /// <summary>
    /// _created must exist before CreateObjects adds to it.
    /// </summary>
    private void Start() {
        _prevRadiusSize = RadiusSize;
        _created = new List<GameObject>();
        CreateObjects();
    }

    private void Update() {
        // Rebuilds only when RadiusSize has moved by more than Mathf.Epsilon since the last build.
        if (Math.Abs(_prevRadiusSize - RadiusSize) < Mathf.Epsilon) {
            return;
        }

        _prevRadiusSize = RadiusSize;
        foreach (var o in _created) {
            Destroy(o);
        }
        CreateObjects();
    }
}
