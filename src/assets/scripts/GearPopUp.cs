/*
 * A static relay that lets any gear slot announce a pop-up opening to every subscriber.
 */
namespace assets.scripts {
    public class GearPopUp {
        public delegate void ShowPopUp();

        public static event ShowPopUp OnShowPopUp;

        public static void FireOnShowPopUp() {
            if (OnShowPopUp != null) {
                OnShowPopUp();
            }
        }
    }
}
