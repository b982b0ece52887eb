// Stand-in for the Unity Ads SDK (outside ad service, not shipped here): shows nothing, logs what it was asked to show.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show()
        {
            Debug.Log("Ads: show interstitial");
        }

        public static class Banner
        {
            public static void Show()
            {
                Debug.Log("Ads: show banner");
            }

            public static void Hide()
            {
                Debug.Log("Ads: hide banner");
            }
        }
    }
}
