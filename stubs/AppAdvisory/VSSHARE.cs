// Stand-in for AppAdvisory's SharingSystem, holding only what the game's code calls. VSSHARE
// records the screenshots taken and the shares asked for; nothing is captured or sent.
using System.Collections.Generic;

namespace AppAdvisory.SharingSystem
{
    public enum ShareType
    {
        Native
    }

    public static class VSSHARE
    {
        private static readonly List<Share> SharesAsked = new List<Share>();

        public static void DOTakeScreenShot()
        {
            ScreenshotsTaken++;
        }

        public static void DOShareScreenshot(string text, ShareType shareType)
        {
            SharesAsked.Add(new Share(text, shareType, ScreenshotsTaken > 0));
        }

        // host side
        public static int ScreenshotsTaken { get; private set; }

        // host side
        public static IList<Share> Shares
        {
            get { return SharesAsked.AsReadOnly(); }
        }

        // host side
        public static void ResetForHost()
        {
            ScreenshotsTaken = 0;
            SharesAsked.Clear();
        }

        // host side: one share asked for, and whether a screenshot had been taken by then
        public class Share
        {
            public Share(string text, ShareType type, bool hadScreenshot)
            {
                Text = text;
                Type = type;
                HadScreenshot = hadScreenshot;
            }

            public string Text { get; private set; }
            public ShareType Type { get; private set; }
            public bool HadScreenshot { get; private set; }
        }
    }
}
