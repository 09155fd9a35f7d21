/*
 * Holds the keys sent with an ad request and sets a screen orientation from the screen size when
 * it is created.
 */
using UnityEngine;

namespace Dortavex {
    public class AdRequest {
        public AdRequest() {
            // Equal width and height counts as Portrait.
            if (Screen.width > Screen.height) {
                this.scrOrient = ScreenOrientation.Lanscape;
            } else {
                this.scrOrient = ScreenOrientation.Portrait;
            }
        }

        public string clientKey { 
            get;
            set;
        }

        public string sdkKey {
            get;
            set;
        }

        public ScreenOrientation scrOrient {
            get;
            set;
        }
        
    }
}
