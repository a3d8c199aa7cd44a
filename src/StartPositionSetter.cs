using UnityEngine;
using assets.scripts;

public class StartPositionSetter : MonoBehaviour {
    void Start() {
        var angleSize = GetComponent<CircleSnapper>().AngleSize;
        var selectedPlayerAvatar = (int)PlayerSelector.GetSelectedAvatarFromDb();
        // Turns the carousel the opposite way, e.g. avatar 2 with AngleSize 60 gives 240 degrees.
        transform.localEulerAngles = new Vector3(0f, 360f - (selectedPlayerAvatar * angleSize), 0f);
    }
}
